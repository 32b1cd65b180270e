/*
 * Fades the Light on the same GameObject linearly to zero over life seconds, then optionally
 * removes that Light; Start caches the light and its starting intensity, which Update uses each
 * frame.
 */
using UnityEngine;

namespace EpicToonFX
{
	public class ETFXLightFade : MonoBehaviour {
		private Light li;
		private float initIntensity;

		[Header("Seconds to dim the light")]
		public float life = 0.2f;
		public bool killAfterLife = true;

		// Use this for initialization
		void Start () 
		{
			if (gameObject.GetComponent<Light>())
			{
				li = gameObject.GetComponent<Light>();
				initIntensity = li.intensity;
			}
			else
			{
				print("No light object found on " + gameObject.name);
			}
		}
		
		// Update is called once per frame
		void Update () 
		{
			if (gameObject.GetComponent<Light>())
			{
				// Each frame removes the share of the starting intensity that matches the elapsed
				// time, e.g. intensity 2 with life 0.2 loses 10 per second and reaches zero after
				// 0.2 s.
				li.intensity -= initIntensity * (Time.deltaTime / life);

				if (killAfterLife && li.intensity <= 0)
					Destroy(gameObject.GetComponent<Light>());
			}
		}
	}
}
