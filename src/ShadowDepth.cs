/*
 * Per-object depth that ToyShadow reads from a hit collider, replacing its default shadow depth.
 */
using UnityEngine;

public class ShadowDepth : MonoBehaviour
{
  public float Depth = 1.0f;
}
