// Stand-in for NGUI's UIWidget: the base of labels and sprites; only its colour is kept.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}
