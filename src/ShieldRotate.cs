using UnityEngine;

public class ShieldRotate : MonoBehaviour
{

		public TypeRotate typeRotate;
		private Transform trans_Cache;
		private int speed;

		// Use this for initialization
		void Start ()
		{
				trans_Cache = transform;

				// Degrees per second around z. Scaling by deltaTime keeps the rate
				// frame-independent: at 60 fps the client turns about -1.43 degrees per frame and
				// the other type about 144.8.
				if (typeRotate == TypeRotate.client) {
						speed = -86;
				} else {
						speed = 8686;
				}
		
		}
	
		// Update is called once per frame
		void Update ()
		{
				trans_Cache.Rotate (0, 0, speed * Time.deltaTime);
		}



}
