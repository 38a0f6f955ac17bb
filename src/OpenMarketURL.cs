/*
 * Opens a store listing by handing a market URI to the platform's URL handler.
 */
using UnityEngine;

public class OpenMarketURL : MonoBehaviour {

	public void OpenURL()
	{
		Application.OpenURL ("market://details?id=com.ixdero.DotBot");
	}
}
