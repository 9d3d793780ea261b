/*
 * Holds three fixed resolution presets plus static fields for a chosen resolution and a default
 * flag.
 */
using UnityEngine;

public class Resolutions : MonoBehaviour 
{
	
	public const int LOW_RES_X = 360;
	public const int LOW_RES_Y = 240;
	
	public const int MED_RES_X = 480;
	public const int MED_RES_Y = 320;
	
	public const int HIGH_RES_X = 640;
	public const int HIGH_RES_Y = 480;
	
	public static bool defaultResolution = false;
	
	public static int resX;
	public static int resY;
}
