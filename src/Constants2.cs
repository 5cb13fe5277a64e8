using UnityEngine;

public static class Constants2 
{
	/// <summary>
	/// This set is far weaker than Constants, for example a gravity force of 1000 against 38000.
	/// </summary>
	public static float GRAVITY_FORCE = 1000;
	public static float GRAVITY_FORCE_PLANET = 50;
	public static float DISTANCE_MULTIPLIER = 0.5f;//0.42f should be for normal planet, and comparisions for bigger planets and for space, since it assumes the distance to other planets, are a bit incorrect  
	public static float JUMP_FORCE = 10f;
	public static float FLY_FORCE = 15;
	public static float MOVEMENT_FORCE = 8;
	
}
