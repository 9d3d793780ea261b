/*
 * Turns the object with touch swipes on the left half of the screen, and ignores input while
 * LevelManager reports a pause. Each frame, the finger's movement as a fraction of screen size is
 * scaled by swipeSensitivity and added to yaw and pitch. The angles are then clamped to the
 * configured ranges and written as local Euler angles.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour 
{
	
	public enum RotationAxes 
	{
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}

    public RotationAxes axes = RotationAxes.MouseXAndY;
    public float sensitivityX = 15F;
    public float sensitivityY = 15F;
 
    public float minimumX = -50F;
    public float maximumX = 50F;
    
    public float minimumY = -50F;
    public float maximumY = 50F;
    
    /// <summary>
    /// Accumulated pitch (rotationY) and yaw (rotationX); after each clamp they stay within their
    /// min and max.
    /// </summary>
    private float rotationY = 0F;
    private float rotationX = 0F;
	private float xCorrection = 0F;
    private float yCorrection = 0F;
	
	private Vector2 currentPos;
	private Vector2 lastPos;
	private Vector2 movedBy;
	
	/// <summary>
	/// This frame's movement as a fraction of screen width and height; zeroed when a touch begins,
	/// holds still, ends or is cancelled.
	/// </summary>
	private float slideX = 0;
	private float slideY = 0;
    
    public float swipeSensitivity;
	
	public bool showAxes;
	public bool useMouse;

    void Update ()
    {
		if (!LevelManager.isPaused)
		{
			HandleSwipes();
		}
    }
    
    void Start ()
    {
        // Make the rigid body not change rotation
       	if (rigidbody)
            rigidbody.freezeRotation = true;
    }
	
	private void HandleSwipes()
	{
		foreach (Touch touch in Input.touches)
		{
			// With several touches, the last one processed sets the slide values; an ended or
			// cancelled touch on either half zeroes them, and right-half touches change nothing.
			if (touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended)
			{
				if (touch.position.x < Screen.width / 2)
				{
					if (touch.phase == TouchPhase.Began)
					{
						currentPos = touch.position;
						lastPos = touch.position;
						movedBy = Vector2.zero;
						
						slideX = 0;
						slideY = 0;
					}
					else if (touch.phase == TouchPhase.Moved)
					{
						// Example: a 54-pixel move on a 1080-pixel-wide screen gives slideX 0.05;
						// with swipeSensitivity 100 that adds 5 degrees of yaw this frame.
						movedBy = touch.position - currentPos;
						lastPos = currentPos;
						currentPos = touch.position;
						
						slideX = movedBy.x / Screen.width;
						slideY = movedBy.y / Screen.height;
					}
					else if (touch.phase == TouchPhase.Stationary)
					{
						lastPos = currentPos;
						currentPos = touch.position;
						
						slideX = 0;
						slideY = 0;
					}
				}
			}
			else
			{
				slideX = 0;
				slideY = 0;
			}
		}
		
		
		
		rotationX += slideX * swipeSensitivity;
		// Subtracting means an upward swipe lowers the x-axis angle, which pitches a Unity
		// transform upward.
		rotationY -= slideY * swipeSensitivity;
		
		rotationX = Mathf.Clamp (rotationX, minimumX, maximumX);
        rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
 
        transform.localEulerAngles = new Vector3(rotationY, rotationX, 0);
	}
}
