/*
 * Moves this object around its parent's local plane as the device tilts. Awake picks gyroscope
 * tracking, or accelerometer plus compass, and starts a coroutine that repeats UpdateCalibration
 * every frame until the calibration is usable. Update does nothing until that coroutine sets
 * isCalibrated. After that, each frame it builds a target rotation from the sensor, eases
 * lastRotation toward it, folds the Euler angles into x and y offsets and writes them to
 * localPosition. NaNRotation guards each stage, so a NaN reading keeps the previous state.
 */
using UnityEngine;
using System.Collections;

public class BackgroundMovement : MonoBehaviour
{
	enum TrackingType
	{
		Accel, Gyro, None
	}
	
	public bool forceAccelerometer;

	/// <summary>
	/// Both smoothing values are multiplied by Time.deltaTime to form the Lerp factor in Update; at
	/// 60 fps, 50 gives about 0.83 per frame and 3 gives 0.05.
	/// </summary>
	public float gyroscopeSmoothing = 50;
	public float accelerometerSmoothing = 3;
	/// <summary>
	/// Seconds after level load during which accelerometer calibration is held at identity, which
	/// keeps AutoCalibration looping.
	/// </summary>
	public float accelerometerWait = 1.0f;

	private bool isCalibrated = false;

	private Transform trans;
	private Quaternion calibration = Quaternion.identity;
	private Quaternion lastRotation;
	private Quaternion targetRotation = Quaternion.identity;

	private TrackingType trackingType = TrackingType.None;

	private float xPos;
	private float yPos;
	/// <summary>
	/// Eased vertical offset, used only between 0.5 and 3 seconds after level load, so the
	/// background drifts into place instead of jumping.
	/// </summary>
	private float startingYPos;

	void Awake()
	{
		trans = transform;

		if(SystemInfo.supportsGyroscope && !forceAccelerometer)
		{
			trackingType = TrackingType.Gyro;
			Input.gyro.enabled = true;
		}
		else if(SystemInfo.supportsAccelerometer)
		{
			trackingType = TrackingType.Accel;
			// The accelerometer path reads compass.magneticHeading for both calibration and yaw,
			// so the compass must be enabled here.
			Input.compass.enabled = true;
		}
		else
		{
			trackingType = TrackingType.None;
		}

		if(trackingType != TrackingType.None)
		{
			StartCoroutine(AutoCalibration());
		}
	}

	private IEnumerator AutoCalibration()
	{
		do
		{
			UpdateCalibration();

			// Yields one frame per attempt so sensor values can update before the exit test runs
			// again; the loop repeats while calibration is still identity with y below 1, or holds
			// a NaN.
			yield return null;
		}while(calibration == Quaternion.identity && calibration.y < 1 || NaNRotation(calibration));

		isCalibrated = true;
	}

	public void UpdateCalibration()
	{
		if(trackingType == TrackingType.Gyro)
		{
			// Projects the device's backward axis onto the XY plane. The rotation from up to that
			// vector becomes the calibration that Update removes; a zero projection falls back to
			// identity.
			Vector3 flat = Input.gyro.attitude * -Vector3.forward;
			flat.z = 0;

			if(flat == Vector3.zero)
			{
				calibration = Quaternion.identity;
			}
			else
			{
				calibration = Quaternion.FromToRotation(Quaternion.identity * Vector3.up, flat);
			}
		}
		else if(trackingType == TrackingType.Accel)
		{
			if(Time.timeSinceLevelLoad < accelerometerWait)
			{
				calibration = Quaternion.identity;
			}
			else
			{
				// Stores the raw heading in degrees in the y slot. Update subtracts it from the
				// live heading, so the heading seen at calibration maps to a yaw of -180.
				calibration.y = Input.compass.magneticHeading;
			}
		}
	}

	void Update()
	{
		if(!isCalibrated)
		{
			return;
		}

		if(trackingType == TrackingType.Gyro)
		{
			// Removes the calibration from the gyro attitude, applies the fixed X offset from
			// GetRotationFix in front, then passes the result through ConvertRotation.
			Quaternion rotation = ConvertRotation(GetRotationFix() * Quaternion.Inverse(calibration) * Input.gyro.attitude);
			
			if(NaNRotation(rotation))
			{
				return;
			}

			targetRotation = rotation;
		}
		else if(trackingType == TrackingType.Accel)
		{
			// Atan2 of gravity components gives angles in radians, scaled by 120 and used as Euler
			// degrees; for example, acceleration (0, -0.5, -0.87) gives about 0.52 * 120 ≈ 63 for
			// newX.
			float newX = -Mathf.Atan2(Input.acceleration.y, -Input.acceleration.z) * 120;
			float newY = Mathf.Atan2(Input.acceleration.y, -Input.acceleration.x) * 120;
			float magHeading = Input.compass.magneticHeading - calibration.y - 180;

			Quaternion rotation = Quaternion.Euler(newX, magHeading, newY);
			
			if(NaNRotation(rotation))
			{
				return;
			}

			targetRotation = rotation;
		}

		Quaternion result = Quaternion.Lerp(lastRotation, targetRotation, (trackingType == TrackingType.Gyro ? gyroscopeSmoothing : accelerometerSmoothing) * Time.deltaTime);		
		
		if(NaNRotation(result))
		{
			return;
		}

		lastRotation = result;
		
		// Folds yaw (0–360) into a signed offset within ±90: 30 stays 30, 150 becomes 30, 200
		// becomes -20, 300 becomes -60.
		xPos = result.eulerAngles.y;
		if(xPos < 90)
		{}
		else if(xPos < 180)
		{
			xPos = 180 - xPos;
		}
		else if(xPos < 270)
		{
			xPos = -(xPos - 180);
		}
		else
		{
			xPos = -(180 - (xPos - 180));
		}

		// Folds pitch the same way with the sign flipped: 30 becomes -30, 120 becomes -60, 200
		// becomes 20, 300 becomes 60.
		yPos = result.eulerAngles.x;
		if(yPos < 90)
		{
			yPos *= -1;
		}
		else if(yPos < 180)
		{
			yPos = -(180 - yPos);
		}
		else if(yPos < 270)
		{
			yPos = yPos - 180;
		}
		else
		{
			yPos = 180 - (yPos - 180);
		}

		// For the first half second the position is left alone. Until 3 seconds, y eases in with a
		// factor that grows over time (at 1 s and 60 fps it is about 0.0083). After that, both
		// axes follow directly.
		if(Time.timeSinceLevelLoad < 0.5f)
		{}
		else if(Time.timeSinceLevelLoad < 3)
		{
			startingYPos = Mathf.Lerp(startingYPos, yPos, Time.deltaTime * Time.timeSinceLevelLoad / 2);
			trans.localPosition = new Vector3(xPos, startingYPos, 0);
		}
		else
		{
			trans.localPosition = new Vector3(xPos, yPos, 0);
		}
	}

	private Quaternion GetRotationFix()
	{
		// Inverse of a 90° X rotation, applied in front of the calibrated gyro attitude in Update.
		return Quaternion.Inverse(Quaternion.Euler(90, 0, 0));
	}

	private bool NaNRotation(Quaternion rot)
	{
		// Checks x, y, z and w through the quaternion indexer.
		for (int i = 0; i < 4; ++i)
		{
			if (float.IsNaN(rot[i]))
			{
				return true;
			}
		}
		return false;
	}

	private Quaternion ConvertRotation(Quaternion q)
	{
		// Negates z and w before the result is used as the gyro target rotation.
		return new Quaternion(q.x, q.y, -q.z, -q.w);
	}
}
