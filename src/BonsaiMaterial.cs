using UnityEngine;

/// <summary>
/// ボーサイのパーツの目印
/// </summary>
public class BonsaiMaterial : MonoBehaviour
{
}
