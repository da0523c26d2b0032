/// <summary>
/// Collecting one adds a beam on the HUD and decrements LimitBeam.
/// </summary>
public class Beam : Pickup {

	protected override void Collect()
	{
		ControllerManager.Instance.UpdateBeam(1, null);
		LevelManager.Instance.LimitBeam--;
	}
}
