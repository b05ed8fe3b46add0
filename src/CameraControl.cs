/*
 * Moves a camera from a target position and rotation on each call. follow and boosterFollow jump
 * to the target, blend the camera's angles toward the given ones, then push it off along its new
 * axes. fall drifts toward a target while turning to face it, and intro, looAtCamera and reset set
 * the pose directly. shake_camera adds to the vertical offset in Start and in both follow modes.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour 
{
    public float shake_camera;

    public AudioSource _audioSource;
    public AudioSource _sfx;

	void Awake () 
    {
	}

	void Start () 
	{
        // Offsets from the scene pose: 2 plus shake_camera along up, and 5 back.
        transform.position += (transform.up * (2 + shake_camera)) + (-transform.forward * 5);

        _sfx = gameObject.AddComponent<AudioSource>();
        _sfx.loop = true;
        
		// Gets the first AudioSource on the object; if there was none before Start, this is the
		// _sfx just added.
		_audioSource = gameObject.GetComponent<AudioSource>();
	}
    
    public void intro(Vector3 _poz, Vector3 _path)
    {
        transform.LookAt(_poz);
        transform.position = _path;
    }

	public void looAtCamera(Vector3 _poz)
	{
		transform.LookAt(_poz);
	}

    public void fall(Vector3 _poz , Vector3 _target)
    {
        float speedSmooth = 10.0f;
        
        Vector3 startPath = (_target - transform.position).normalized;

        float distance = Vector3.Distance(_poz, _target);
        // Moves 3.5 units per second toward _target, but only while _poz is between 8 and 26 units
        // from it.
        if(distance > 8f && distance < 26f)
        {
            transform.position += startPath * 3.5f * Time.smoothDeltaTime;
        }

        float _startLookZ = transform.rotation.eulerAngles.z;
        float _startLookY = transform.rotation.eulerAngles.y;
        float _startLookX = transform.rotation.eulerAngles.x;

       // LookAt is used only to read the facing angles, and the rotation is then overwritten with
       // a blend from the earlier angles that keeps the old roll. With deltaTime 0.02 the factor
       // is 0.2, so a 90-degree turn advances 18 degrees this frame.
       transform.LookAt(_target);
        float _lookAtX = transform.eulerAngles.x;
        float _lookAtY = transform.eulerAngles.y;

        float lerpAngleX = Mathf.LerpAngle(_startLookX, _lookAtX, speedSmooth * Time.deltaTime);
        float lerpAngleY = Mathf.LerpAngle(_startLookY, _lookAtY, speedSmooth * Time.deltaTime);

        transform.eulerAngles = new Vector3(lerpAngleX, lerpAngleY, _startLookZ);
    }

    public void result(Vector3 _poz, Vector3 _rot, float _height,  bool successType)
    {
        follow(_poz, _rot, _height);
    }
    
    public void boosterFollow(Vector3 _poz, Vector3 _rot, float _height)
    {
        float speedSmooth = 10.0f;

        float _height_y = -0.56f;
        float _height_z = 1.5f;

        transform.position = _poz;

        float lerpAngleZ = Mathf.LerpAngle(transform.eulerAngles.z, _rot.z, speedSmooth * Time.deltaTime);
        float lerpAngleY = Mathf.LerpAngle(transform.eulerAngles.y, _rot.y, speedSmooth * Time.deltaTime);
        float lerpAngleX =  Mathf.LerpAngle(transform.eulerAngles.x, _rot.x, speedSmooth * Time.deltaTime);

        transform.rotation = Quaternion.Euler(lerpAngleX, lerpAngleY, lerpAngleZ);

        // The offset uses the rotation just set, so it must come after it. With no shake the
        // camera ends 0.56 along +up and 1.5 behind.
        Vector3 newPos = (-transform.up * (_height_y + shake_camera)) + (-transform.forward * _height_z);
        transform.position += newPos;
    }
    
    public void follow(Vector3 _poz, Vector3 _rot, float _height)
    {
        float speedSmooth = 10.0f;

        // A larger height raises the camera: height 0 gives 1.2 units along -up, while height 5
        // gives -0.8, which is 0.8 along +up. The camera always sits 3 units behind.
        float _height_y = 1.2f + (_height * -0.4f);
        float _height_z = 3f;

        transform.position = _poz;

        float lerpAngleZ = Mathf.LerpAngle(transform.eulerAngles.z, _rot.z, speedSmooth * Time.deltaTime);
        float lerpAngleY = Mathf.LerpAngle(transform.eulerAngles.y, _rot.y, speedSmooth * Time.deltaTime);
        float lerpAngleX =  Mathf.LerpAngle(transform.eulerAngles.x, _rot.x, speedSmooth * Time.deltaTime);

        transform.rotation = Quaternion.Euler(lerpAngleX, lerpAngleY, lerpAngleZ);

        Vector3 newPos = (-transform.up * (_height_y + shake_camera)) + (-transform.forward * _height_z);
        transform.position += newPos;
    }
    
    public void reset()
    {
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
    }
}
