using UnityEngine;

public partial class maincharactercontrol
{
	/// <summary>
	/// Hands the warrior's upgradable values to the lobby, which posts them to the score server.
	/// </summary>
	public virtual void UpgradeHelper()
	{
		MasterServerGUI.SPEED = runUpgrade;
		MasterServerGUI.BLEED_OUT = healthUpgrade;
		MasterServerGUI.HEALING = HealSpeed;
		MasterServerGUI.BOW_POWER = maxWidth;
	}
}
