using UnityEngine;

/// <summary>
/// The highway's pool of traffic cars, on layer TrafficCar.
/// </summary>
public class TrafficPooling : ObjectPooling
{
	private static TrafficPooling _Instance;

	public static TrafficPooling Instance
	{ get{
			if (_Instance == null)
			{
				_Instance=FindObjectOfType<TrafficPooling>();
			}
			return _Instance;
		}
	}
}
