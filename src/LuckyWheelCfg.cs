/*
 * Asset created from the editor that holds the lucky wheel's prize list and its speed settings,
 * with the stay time given as a min–max range.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LuckyWheelCfg",
                 menuName = "Data/LuckyWheelCfg",
                 order = 0)]
public class LuckyWheelCfg : ScriptableObject {

	public int[] prizes;

	public float addSpeed = 360;
	public float staySpeed = 720;
	public float stayTimeMin = 0.5f;
	public float stayTimeMax = 1.5f;
}
