using UnityEngine;

/// <summary>
/// Scene object that a model (IObjectModel) loads and drives.
/// </summary>
public class ObjectView : MonoBehaviour
{
}
