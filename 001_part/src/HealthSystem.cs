/*
 * Implements a fuel gauge on top of ScrollBarEssentials. Initialize sets the maximum through
 * DetermineMaxVal(100) and clears the static lowFuel flag. Update clamps current_value to the
 * range 0 to max_value, stops the engine at zero, and flags low fuel below a tenth of the maximum.
 */
using UnityEngine;

class HealthSystem : ScrollBarEssentials
{
	
	public HealthSystem (Rect sb_dimen,
	                     bool vbar,
	                     Texture sb_bt,
	                     Texture st,
	                     float rot) : base (sb_dimen, vbar, sb_bt, st, rot)
	{

	}
	
	public HealthSystem (Rect sb_dimen,
	                     Rect sbs_dimen,
	                     bool vbar,
	                     Texture sb_bt,
	                     Texture st,
	                     float rot) : base (sb_dimen, sbs_dimen, vbar, sb_bt, st, rot)
	{
	}
	/// <summary>
	/// This flag is static, so all instances share it, and once Update sets it, it stays true until
	/// Initialize runs.
	/// </summary>
	public static bool lowFuel = false;

	public void Initialize ()
	{
		max_value = DetermineMaxVal (100);
		lowFuel = false;
	}
	
	public void Update ()
	{
		if (current_value < 0 || current_value == 0) {
			current_value = 0;
			Engine.engineIsStopped = true;
		} else if (current_value >= max_value) {
			current_value = max_value;
		}
		// With max_value 100, any current_value under 10 sets lowFuel.
		if (current_value < max_value / 10) {
			lowFuel = true;
		}
	}
	
	public override void IncrimentBar (float value)
	{
		ProcessValue (value);
	}
	
	protected override int DetermineMaxVal (int value)
	{
		return base.DetermineMaxVal (value);
	}
}
