/*
 * Tuning numbers for player physics, read as static fields, plus helpers that pick a force or
 * speed cap depending on whether the body is massive.
 */
using UnityEngine;

public static class Constants 
{
	public static float GRAVITY_FORCE = 38000;
	public static float GRAVITY_FORCE_PLANET = 3500;
	public static float DISTANCE_MULTIPLIER = 0.42f;//0.42f should be for normal planet, and comparisions for bigger planets and for space, since it assumes the distance to other planets, are a bit incorrect  
	public static float JUMP_FORCE = 18f;
	public static float JUMP_HOLD_FORCE = 140f;
	public static float FLY_FORCE = 45f;
	public static float MOVEMENT_FORCE = 1600f;
	public static float HIT_IMPULSE = 10f;
	public static float ATM_FRICTION_COEF = 50f;
	public static float MAX_VELOCITY = 40f;
	public static float MAX_VELOCITY_PLANET = 22f;
	public static float MAX_VELOCITY_PLANET_ACCELERATE = 13f;
	public static float FIX_VELOCITY_RECOVER_AFTER_JUMP = 10f;

	public static float MAX_DISTANCE_GRAVITY = 35;
	public static float GRAVITY_SENSOR_FORCE = 15f;

	public static float HIT_FIX_VELOCITY = 18f;
	public static float DOUBLE_JUMP_FIX_VELOCITY = 18f;

	public static float TRAIL_MIN = 0.001f;
	public static float TRAIL_MAX = 0.6f;



	#region get_force_methods
	public static float GetMovementForce(bool isMasive){
		// A massive body gets 1600 × 1.3 = 2080.
		if(isMasive){ return MOVEMENT_FORCE*1.3f; }
		return MOVEMENT_FORCE;
	}
	public static float GetJumpForce(bool isMasive){
		// A massive body gets 18 × 1.2 = 21.6.
		if(isMasive){ return JUMP_FORCE*1.2f; }
		return JUMP_FORCE;
	}
	public static float GetFlyForce(bool isMasive){
		// A massive body gets 18 / 1.5 = 12, derived from JUMP_FORCE rather than FLY_FORCE;
		// otherwise 45.
		if(isMasive){ return JUMP_FORCE/1.5f; }
		return FLY_FORCE;
	}
	/// <summary>
	/// Flying is checked before mass: 40 while flying, otherwise 22 × 1.5 = 33 when massive or 22.
	/// </summary>
	public static float GetMaxVelocity(PStatus status, bool isMasive){
		if(status.IsFlying()){ return MAX_VELOCITY; }
		if(isMasive){ return MAX_VELOCITY_PLANET*1.5f; }
		return MAX_VELOCITY_PLANET;
	}
	public static float GetMaxVelocityAcelerate(bool isMasive){
		// Massive bodies get the lower cap here, 11 against 13.
		if(isMasive){ return 11f; }
		return MAX_VELOCITY_PLANET_ACCELERATE;
	}
	#endregion get_force_methods

}
