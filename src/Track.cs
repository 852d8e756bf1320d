using UnityEngine;

public class Track : MonoBehaviour {

	public static int loop_count=3;
	static int cars_count;

	// The checkpoints in driving order, the first named "Start".
	public Transform[] marks;
	// A car reaches a mark when it comes this close to it.
	public float mark_radius=5;

	void Start () {
		cars_count=0;
	}

	public static int InitCarNum(){
		return cars_count++;
	}

	void Update () {
		// Only the mark a car is heading for counts, so a mark reached out of turn is passed over.
		foreach(MoveCar car in FindObjectsOfType<MoveCar>()){
			Transform mark=car.GetNextMark() ? car.GetNextMark() : marks[0];

			if((car.transform.position-mark.position).magnitude<mark_radius){
				car.SetLastMark(mark);
				car.SetNextMark(marks[(System.Array.IndexOf(marks,mark)+1)%marks.Length]);
			}
		}
	}
}
