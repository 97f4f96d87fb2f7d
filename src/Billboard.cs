/*
 * Turns this object to face along the main camera's forward direction once started, and realigns
 * it every frame until isBillboard is cleared.
 */
using System.Collections;
using UnityEngine;

public class Billboard : MonoBehaviour
{
    [HideInInspector]
    public bool isBillboard;

    Coroutine cor;
    public void StartBillboard()
    {
        isBillboard = true;
        Transform cameraTrans = Camera.main.transform;
        // Aligns at once, so the object is already facing correctly before the coroutine's first
        // yield.
        transform.forward = cameraTrans.forward;
        cor = StartCoroutine(Show());
    }

    IEnumerator Show()
    {
        Transform cameraTrans = Camera.main.transform;

        while (isBillboard)
        {
            yield return null;
            transform.forward = cameraTrans.forward;
        }
    }
}
