using UnityEngine;

public class CarBotAI : MonoBehaviour {

	void Update () {
		MoveCar car=GetComponent<MoveCar>();
		car.vertical_axis=1;

		if(car.GetNextMark()){
			// Full lock once the mark is 15° or more off the car's heading, as the front wheels turn 15°.
			Vector3 to_mark=car.GetNextMark().position-transform.position;
			float angle=Mathf.DeltaAngle(transform.localEulerAngles.y,Mathf.Atan2(to_mark.x,to_mark.z)*Mathf.Rad2Deg);
			car.horizontal_axis=Mathf.Clamp(angle/15,-1,1);
		}
	}
}
