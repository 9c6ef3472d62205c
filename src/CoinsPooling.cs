using UnityEngine;

/// <summary>
/// The highway's pool of collectables, tagged with PlayerHandler.collectableAttributes names or MagicBox.
/// </summary>
public class CoinsPooling : ObjectPooling
{
	private static CoinsPooling _Instance;

	public static CoinsPooling Instance
	{ get{
			if (_Instance == null)
			{
				_Instance=FindObjectOfType<CoinsPooling>();
			}
			return _Instance;
		}
	}
}
