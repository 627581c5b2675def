/*
 * Derives from SingleBehaviour over itself; its Start and Update methods are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIController : SingleBehaviour<GUIController>
{
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}
