/*
 * Animal care display. It shows an overall condition slider that follows the current animal every
 * frame, and one progress slider at a time: stroke when no item is used, care when one is. While
 * the current animal is null it shows the selected box's empty-box message. Other code drives it
 * through static methods on the stored instance: StartStroke picks the slider, SetProgress fills
 * it, and OnDrag and OnDragEnd move the dragged item. EndStroke hides it and clears the item.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimalAction : UIGroup {
    /// <summary>
    /// Starts as a no-op delegate, so it can be invoked without a null check.
    /// </summary>
    public System.Action<float> onStroke = (float a) => { };

    public Slider sliderAnimalOverall;
    public Slider sliderStroke;
    public Slider sliderCare;

    public Text txtEmptyBox;

    static AnimalAction instance;

    Animal currentAnimal;
    /// <summary>
    /// Set by StartStroke and cleared by EndStroke; null means a plain stroke, otherwise an item is
    /// being used.
    /// </summary>
    Item item;

    public override void Init() {
        instance = this;
        Game.animalFactory.OnAnimalCreated += OnAnimalCreated;
        Reset();

        base.Init();
    }
    public override void Reset() {
        sliderStroke.gameObject.SetActive(false);
        sliderCare.gameObject.SetActive(false);
        txtEmptyBox.text = "";
        base.Reset();
    }
    public override void Show(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant) {
        // The slider is only chosen when the panel becomes visible, from whatever item the last
        // StartStroke left.
        if (_show && !active) {
            sliderStroke.gameObject.SetActive(item == null);
            sliderCare.gameObject.SetActive(item != null);
        }
        
        // Hiding clears the animal, so Update stops reading it.
        currentAnimal = _show ? Game.GetCurrentAnimal() : null;
        sliderAnimalOverall.gameObject.SetActive(_show && currentAnimal != null);

        if (currentAnimal != null)
            sliderAnimalOverall.value = currentAnimal.props.overallAnimalCondition;
        
        // Only shown when the panel is visible and the current animal is null; the text comes from
        // the selected box's empty key.
        txtEmptyBox.text = (_show && currentAnimal == null) ? LocalizationController.Instance.GetLocalizedValue(AnimalBox.selected.locaEmpty) : string.Empty;

        base.Show(_show, _newState, _lastState, _instant);
    }
    void Update() {
        if (currentAnimal != null) {
            sliderAnimalOverall.value = currentAnimal.props.overallAnimalCondition;
        }
    }

    public static void StartStroke(Item _item, Sprite _brush) {
        instance.item = _item;
        // Exactly one of the two sliders is active; both restart at 0.
        instance.sliderStroke.gameObject.SetActive(_item == null);
        instance.sliderStroke.value = 0;

        instance.sliderCare.gameObject.SetActive(_item != null);
        instance.sliderCare.value = 0;

        instance.animator.SetBool("showProgress", true);

        if (instance.item != null)
            UISystem.SetDragItemData(_brush);
    }
    public static void EndStroke() {
        instance.animator.SetBool("showProgress", false);
        UISystem.ShowDragItem(false, Vector3.zero);

        // Clearing the item sends later progress and drag calls down the stroke path again.
        instance.item = null;
    }
    public static void SetProgress(float _progress) {
        // Progress goes to the slider that StartStroke turned on.
        if (instance.item != null) {
            instance.sliderCare.value = _progress;
        }
        else {
            instance.sliderStroke.value = _progress;
        }
    }
    public static void OnDrag(Vector2 _vec) {
        if (instance.item != null) {
            UISystem.ShowDragItem(true, _vec);
        }
    }
    public static void OnDragEnd() {
        if (instance.item != null) {
            UISystem.ShowDragItem(false, Vector3.zero);
        }
    }

    public void OnAnimalCreated() {
        // A new animal refreshes the display only while the panel is active and a box is selected.
        if (active && AnimalBox.selected != null) {
            currentAnimal = Game.GetCurrentAnimal();
            txtEmptyBox.text = currentAnimal == null ? LocalizationController.Instance.GetLocalizedValue(AnimalBox.selected.locaEmpty) : string.Empty;
        }
    }
}
