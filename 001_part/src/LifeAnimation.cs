/*
 * Shows a lives display. SubtractLife lights one heart per remaining life and sends a minus-one
 * marker toward minusOneFinalPos. Update moves the marker each frame and calls Refresh on arrival,
 * which hides everything and puts the marker back at its start.
 */
using System.Collections.Generic;
using UnityEngine;

public class LifeAnimation : MonoBehaviour
{
    public List<GameObject> hearts;
    public GameObject minusOneObj;
    public Transform minusOneTrasnform;
    public Vector3 minusOneInitialPos;
    public Vector3 minusOneFinalPos;
    public float minusSpeed;

    private bool moveMinusOne = false;
    void Update()
    {
        if(moveMinusOne)
        {
            minusOneTrasnform.localPosition = Vector3.MoveTowards(minusOneTrasnform.localPosition, minusOneFinalPos, minusSpeed * Time.deltaTime);
            // Arrival is judged on y alone. This test fits a final position above the start, since
            // a lower target would pass on the first frame.
            if(minusOneTrasnform.localPosition.y >= minusOneFinalPos.y)
            {
                moveMinusOne = false;
                Refresh();
            }
        }
    }

    public void Refresh()
    {
        minusOneObj.SetActive(false);
        minusOneTrasnform.localPosition = minusOneInitialPos;
        foreach(var item in hearts)
        {
            item.SetActive(false);
        }
    }

    public void SubtractLife(int lives)
    {
        Refresh();
        // Lives must not exceed hearts.Count, or hearts[i] throws.
        for (int i = 0; i < lives; i++)
        {
            hearts[i].SetActive(true);
        }
        moveMinusOne = true;
        minusOneObj.SetActive(true);
    }

    public void ShowFullLives()
    {
        Refresh();
        foreach (var item in hearts)
        {
            item.SetActive(true);
        }
        // The full row of hearts stays visible for one second before Refresh hides it.
        Invoke("Refresh", 1f);
    }
}
