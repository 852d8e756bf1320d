/*
 * Turns player input into the axis and brake values of the MoveCar on the same object. In the
 * Windows editor the keyboard axes and Space drive it directly. Elsewhere the on-screen buttons
 * set reverse and ramp steering toward full lock, and steering eases back to centre once they are
 * released. An active "MoveWheel" object's rotation then overrides steering on every platform.
 */
using UnityEngine;

public class PlayerControl : MScene {

	bool is_acselerometr=false;
	
	bool is_btn_right_pressed;
	bool is_btn_left_pressed;

	float horizo_axis_speed=3;

	void Start () {
		Input.gyro.enabled=true;
		// The throttle starts at full forward, so the car accelerates without input.
		transform.GetComponent<MoveCar>().vertical_axis=1;



		// MoveBack's onDown sets reverse, and its onClick handler returns to forward.
		getButton("MoveBack").onDown=(a)=>{transform.GetComponent<MoveCar>().vertical_axis=-1;};
		getButton("MoveBack").onClick=(a)=>{transform.GetComponent<MoveCar>().vertical_axis=1;};

		getButton("MoveRight").onDown=(a)=>{is_btn_right_pressed=true;};
		getButton("MoveRight").onClick=(a)=>{is_btn_right_pressed=false;};
		
		getButton("MoveLeft").onDown=(a)=>{is_btn_left_pressed=true;};
		getButton("MoveLeft").onClick=(a)=>{is_btn_left_pressed=false;};

	}
	
	
	void Update () {

		if(Application.platform==RuntimePlatform.WindowsEditor){
			transform.GetComponent<MoveCar>().vertical_axis=Input.GetAxis("Vertical");
			transform.GetComponent<MoveCar>().horizontal_axis=Input.GetAxis("Horizontal");

			if(Input.GetKey(KeyCode.Space)){
				transform.GetComponent<MoveCar>().breake_volume=1;
			}else{
				transform.GetComponent<MoveCar>().breake_volume=0;
			}


		}else if(horizo_axis_speed==0){
			transform.GetComponent<MoveCar>().horizontal_axis=0;
		}else if(is_btn_right_pressed){
			// At 3 per second, full lock from centre takes about 0.33 s, and the value is clamped
			// to the range -1 to 1.
			transform.GetComponent<MoveCar>().horizontal_axis+=Time.deltaTime*horizo_axis_speed;
			
			if(transform.GetComponent<MoveCar>().horizontal_axis>1){
				transform.GetComponent<MoveCar>().horizontal_axis=1;
			}
		}else if(is_btn_left_pressed){
			transform.GetComponent<MoveCar>().horizontal_axis-=Time.deltaTime*horizo_axis_speed;
			
			if(transform.GetComponent<MoveCar>().horizontal_axis<-1){
				transform.GetComponent<MoveCar>().horizontal_axis=-1;
			}
		}else if(transform.GetComponent<MoveCar>().horizontal_axis>0){
			transform.GetComponent<MoveCar>().horizontal_axis-=Time.deltaTime*horizo_axis_speed;

			if(transform.GetComponent<MoveCar>().horizontal_axis<0){
				transform.GetComponent<MoveCar>().horizontal_axis=0;
			}
		}else if(transform.GetComponent<MoveCar>().horizontal_axis<0){
			transform.GetComponent<MoveCar>().horizontal_axis+=Time.deltaTime*horizo_axis_speed;
			
			if(transform.GetComponent<MoveCar>().horizontal_axis>0){
				transform.GetComponent<MoveCar>().horizontal_axis=0;
			}
		}

		
		// A zero throttle, for example keys released in the editor, is forced back to full
		// forward.
		if(transform.GetComponent<MoveCar>().vertical_axis==0)transform.GetComponent<MoveCar>().vertical_axis=1;

		if(GameObject.Find("MoveWheel") && GameObject.Find("MoveWheel").activeSelf){
			// localEulerAngles.z lies between 0 and 360, so angles above 180 are shifted down to
			// negative ones. For example, z=45 gives -0.5 and z=315 gives 0.5.
			if(GameObject.Find("MoveWheel").transform.localEulerAngles.z<180){
				transform.GetComponent<MoveCar>().horizontal_axis=-GameObject.Find("MoveWheel").transform.localEulerAngles.z/90;
			}else{
				transform.GetComponent<MoveCar>().horizontal_axis=-(GameObject.Find("MoveWheel").transform.localEulerAngles.z-360)/90;
			}
		}
	}

}
