/*
 * Sizes the background images to this RectTransform on Start and shows only the set that matches
 * the platform. The editor uses the serialized editorPlattform; builds always use android. Android
 * shows one square center image as wide as the rect. iOS shows a square center image as tall as
 * the rect, with left and right images filling the remaining width.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFitAndFill : MonoBehaviour 
{
	[SerializeField]
	protected EditorPlattform editorPlattform;

	[SerializeField]
	protected Image imgLeft;

	[SerializeField]
	protected Image imgCenterAndroid;

	[SerializeField]
	protected Image imgCenterIOS;

	[SerializeField]
	protected Image imgRight;

	protected EditorPlattform mode;

	void Start ()
	{
		RectTransform rt = (RectTransform)transform;

		if ( Application.isEditor ) 
		{
			mode = editorPlattform;
		}
		else
		{
			mode = EditorPlattform.android;
		}

		if ( mode == EditorPlattform.ios )  
		{
			imgCenterIOS.rectTransform.sizeDelta = new Vector2( rt.rect.height, rt.rect.height );

			// For a 1600x900 rect, the center is 900x900 and each side image is (1600-900)/2 = 350
			// wide.
			float width = ( rt.rect.width - rt.rect.height ) / 2.0f;

			imgLeft.rectTransform.sizeDelta = new Vector2( width, rt.rect.height );
			imgRight.rectTransform.sizeDelta = new Vector2( width, rt.rect.height );

		}
		else 
		{
			imgCenterAndroid.rectTransform.sizeDelta = new Vector2( rt.rect.width, rt.rect.width );
		}

		EnableImages( true );
	}

	public void EnableImages( bool _enable )
	{
		// The other platform's images are always hidden, whatever _enable is.
		if ( mode == EditorPlattform.ios ) {
			imgCenterAndroid.gameObject.SetActive( false );
			imgCenterIOS.gameObject.SetActive( _enable );
			imgLeft.gameObject.SetActive( _enable );
			imgRight.gameObject.SetActive( _enable );
		}
		else {
			imgCenterAndroid.gameObject.SetActive( _enable );
			imgCenterIOS.gameObject.SetActive( false );
			imgLeft.gameObject.SetActive( false );
			imgRight.gameObject.SetActive( false );
		}
	}
}
