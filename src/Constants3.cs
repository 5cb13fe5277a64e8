using UnityEngine;

public static class Constants3 
{
	/// <summary>
	/// An alternative tuning set with stronger gravity and movement than Constants. Only the names
	/// shown here exist on this class.
	/// </summary>
	public static float GRAVITY_FORCE = 45000;
	public static float GRAVITY_FORCE_PLANET = 3500;
	public static float DISTANCE_MULTIPLIER = 0.4f;//0.42f should be for normal planet, and comparisions for bigger planets and for space, since it assumes the distance to other planets, are a bit incorrect  
	public static float JUMP_FORCE = 18f;
	public static float JUMP_HOLD_FORCE = 140f;
	public static float FLY_FORCE = 55;
	public static float MOVEMENT_FORCE = 1800;
	public static float HIT_IMPULSE = 10f;
	public static float ATM_FRICTION_COEF = 50f;
	public static float MAX_VELOCITY = 40;
	public static float MAX_VELOCITY_PLANET = 22;
	
	public static float MAX_DISTANCE_GRAVITY = 50;
	public static float GRAVITY_SENSOR_FORCE = 50f;
	
	public static float TRAIL_MIN = 0.001f;
	public static float TRAIL_MAX = 0.6f;
	
	
}
