/*
 * Animates a highlight by advancing a shader angle on its Image's material every frame.
 */
using UnityEngine;

public class TutorialHighlight : MonoBehaviour
{
    [SerializeField] float _speed = 1.0f;
    float _curAngle;
    Material _mat;
    
    private void Start()
    {
        UnityEngine.UI.Image img = GetComponent<UnityEngine.UI.Image>();
        if(img != null)
            _mat = img.material;
        _curAngle = 0.0f;
    }
    
    private void Update()
    {
        if(_mat == null)
            return;
        
        // Grows by speed per second and wraps at 1000; with speed 1, after 1000.5 seconds the
        // value is 0.5.
        _curAngle = (_curAngle + (Time.deltaTime * _speed)) % 1000;
        _mat.SetFloat("_CurrentAngle", _curAngle);
    }
}
