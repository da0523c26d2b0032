/// <summary>
/// Collecting one adds a coin on the HUD and shakes the coin panel.
/// </summary>
public class Coin : Pickup {

	protected override void Collect()
	{
		ControllerManager.Instance.UpdateCoin(1);
		ControllerManager.Instance.ShakePanelCoin();
	}
}
