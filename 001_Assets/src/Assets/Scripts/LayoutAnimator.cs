/*
 * Lays out RectTransforms in a horizontal row under this object and animates gaps opening and
 * closing. AddElement parents each new element and places it at a running x offset that grows by
 * its width plus Spacing. ShowElement toggles an element's active state and starts a coroutine
 * that slides every later element by that same width plus Spacing: right when showing, left when
 * hiding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LayoutAnimator : MonoBehaviour
{

    public List<RectTransform> _elements = new List<RectTransform>();
    public int Spacing;

    private float nextXPos;

    void Start()
    {
    }

    public void AddElement(RectTransform element)
    {
        _elements.Add(element);
        PositionElement(element);
    }

    public void ShowElement(RectTransform element, bool show) {
        int i = _elements.IndexOf(element);
        // Elements not in the list are ignored.
        if (i >= 0) {
            ShowElement(i, show);
        }
    }

    /// <summary>
    /// Shows the element.
    /// </summary>
    /// <param name="position">position starting from 0</param>
    /// <param name="show">If set to <c>true</c> show.</param>
    public void ShowElement(int position, bool show)
    {
        if(position >= _elements.Count)
        {
            return;
        }

        if (_elements[position].gameObject.activeSelf == show)
        {
            //nothing to do
            return;
        }
        
        _elements[position].gameObject.SetActive(show);

        //dont move elements if it is the last element
        if (position == _elements.Count - 1)
        {
            return;
        }

        // The shift is the element's width plus Spacing, e.g. 100 + 10 = 110 units.
        float moveX = Spacing + _elements[position].sizeDelta.x;

        if (show)
        {
            // Toggling again before a slide ends starts another coroutine, and the offsets of both
            // are applied.
            StartCoroutine(MoveElementsRight(moveX, position + 1));
        } else {
            StartCoroutine(MoveElementsLeft(moveX, position + 1));
        }
    }

    private void PositionElement (RectTransform element) {

        float posX = nextXPos;
        nextXPos = nextXPos + element.sizeDelta.x + Spacing;
        // SetParent with false keeps the local values, so the localPosition set next is relative
        // to this object.
        if (element.parent != transform)
        {
            element.SetParent(transform, false);
        }
        element.localPosition = new Vector3(posX, 0, 0);
    }

    

    private IEnumerator MoveElementsLeft(float space, int startIndex)
    {
        float remaining = space;
        while (remaining > 0)
        {
            // Moving at space × 2 per second finishes in about half a second whatever the
            // distance. At 60 fps and 110 units that is about 3.7 units a frame, and the last step
            // is clamped to the remainder so the total is exactly 110.
            float move = space * Time.deltaTime * 2;
            move = (move < remaining) ? move : remaining;
            for(int i = startIndex; i < _elements.Count; i++)
            {
                Vector3 localPosition = _elements[i].localPosition;
                localPosition.x -= move;
                _elements[i].localPosition = localPosition;
            }

            remaining -= move;
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator MoveElementsRight(float space, int startIndex)
    {
        float remaining = space;
        while (remaining > 0)
        {

            float move = space * Time.deltaTime * 2;
            move = (move < remaining) ? move : remaining;
            for (int i = startIndex; i < _elements.Count; i++)
            {
                Vector3 localPosition = _elements[i].localPosition;
                localPosition.x += move;
                _elements[i].localPosition = localPosition;
            }

            remaining -= move;
            yield return new WaitForEndOfFrame();
        }
    }


}
