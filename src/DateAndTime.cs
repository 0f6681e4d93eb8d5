/*
 * Takes the date and time once at Start and draws three labels each OnGUI call: the start date
 * with an optional December message, the start time, and a clock that is read again on every call.
 */
using UnityEngine;

[System.Serializable]
public class DateAndTime : MonoBehaviour {
	public int month;
	public System.DateTime moment;
	public string specialMonth;
	public string frozenTime;
	public string dateLong;

	public void Start () {
		moment = System.DateTime.Now;
		month = moment.Month;
		// Each part is zero-padded to at least two digits, so 5 March reads 05/03; a four-digit
		// year stays as it is.
		dateLong = moment.Day.ToString().PadLeft(2, '0') + "/" + moment.Month.ToString().PadLeft(2, '0') + "/" + moment.Year.ToString().PadLeft(2, '0');
		frozenTime = moment.Hour.ToString().PadLeft(2, '0') + ":" + moment.Minute.ToString().PadLeft(2, '0') + ":" + moment.Second.ToString().PadLeft(2, '0');
		if (month == 12)
			specialMonth = "The Month of Xmas, unless you're Jewish";

	}

	public void OnGUI () {
		moment = System.DateTime.Now;
		string dateShow = moment.Hour.ToString().PadLeft(2, '0') + ":" + 
					moment.Minute.ToString().PadLeft(2, '0') + ":" + moment.Second.ToString().PadLeft(2, '0');
		GUI.Label(new Rect(100, 50, 400, 30), dateLong + " " + specialMonth);
		GUI.Label(new Rect(100, 25, 400, 30), frozenTime);
		GUI.Label(new Rect(100, 75, 400, 30), dateShow);
	}
}
