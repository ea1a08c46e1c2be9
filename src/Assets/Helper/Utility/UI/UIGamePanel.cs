/*
 * Pairs a name with a UIPanel as one serializable entry.
 */
using UnityEngine;

[System.Serializable]
public class UIGamePanel
{
	public string name;
	public UIPanel panel;
}
