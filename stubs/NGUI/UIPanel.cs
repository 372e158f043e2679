// Stand-in for NGUI's UIPanel: marks a panel root; it draws nothing.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
