/*
 * Scrolls the part carousel sideways, either steadily while the left or right flag is set or by
 * dragging with the mouse. A drag only starts when the press ray hits a collider under a
 * PartChooser, then each later frame moves the object by the horizontal mouse movement.
 */
using UnityEngine;



public class PartChooser : MonoBehaviour {
	


	#region
	public static PartChooser instance;

	public bool left;
	public bool right;

	public bool _pointerDown = false;
	public bool isDragging = false;
	public Vector3 _delta;
	public Vector3 _posDown;
	public Vector3 _initialPointerDown;
	public Vector3 prevMousePosition;
	#endregion


	void Start () {
		instance = this;
	}

	public void moveLeft()
	{
		this.left = true;
		this.right = false;
	}
	public void moveRight()
	{
		this.left = false;
		this.right = true;
	}
	public void stop()
	{
		this.left = false;
		this.right = false;
	}
	void Update() {
		if(left)
		{
			this.transform.Translate(Vector3.right*Time.deltaTime*50);
		}
		if(right)
		{
			this.transform.Translate(Vector3.left*Time.deltaTime*50);
		}
	}
	
	void LateUpdate () {
		if(Input.GetMouseButtonDown(0) || (_pointerDown && Input.GetMouseButton(0))){ 
			if(Input.GetMouseButtonDown(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition); 
				RaycastHit hit;
				Physics.Raycast(ray, out hit, Mathf.Infinity);
				
				_posDown = hit.point;

				_initialPointerDown = Input.mousePosition;
				
				if(Physics.Raycast(ray, out hit, Mathf.Infinity) && hit.collider.gameObject.transform.GetComponentInParent<PartChooser>()!=null ) {

					_pointerDown = true;
					prevMousePosition = Input.mousePosition;
				}
			}
			
			else if(_pointerDown && Input.GetMouseButton(0))
			{
				Vector3 dp = Input.mousePosition- prevMousePosition;
				dp.y = 0;
				dp.z = 0;
				// Pixels become world units at 25 to 1, so a 50 pixel move slides the carousel 2
				// units along world x.
				dp.x = (dp.x / 25 ) ;
				this.transform.Translate(dp,Space.World);
				prevMousePosition = Input.mousePosition;
				
				float dist = Vector3.Distance(_initialPointerDown, Input.mousePosition);

				// isDragging turns on once the pointer is more than 10 pixels from where it was
				// pressed, and stays on until release.
				if(dist >10)
				{
					isDragging = true;
				}
			}
			else 
			{
				isDragging = false;
				_pointerDown = false;
			}
		}
		else 
		{
			isDragging = false;
			_pointerDown = false;
		}
	}
}
