using UnityEngine;

/// <summary>
/// Terrain values.
/// </summary>
public class TerrainValues : MonoBehaviour 
{
}
