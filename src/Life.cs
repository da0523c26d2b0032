/// <summary>
/// Collecting one adds one life through the HUD controller.
/// </summary>
public class Life : Pickup {

	protected override void Collect()
	{
		ControllerManager.Instance.UpdateLife(1, null);
	}
}
