/*
 * Tracks one flight's schedule and status on the timetable, and draws one row of it on screen.
 * TimetableField builds a chain of times from a start time: arrival, then departure after the gate
 * stay, then takeoff. Its Set and Open methods shift that chain and change Status as the flight
 * moves through gate, parking and pushback. CheckTimes latches a delay flag. TimetableLine.setLine
 * turns a field's status, delay flag and line type into display text, picked through
 * MainVars.correctString from three variants.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[Serializable]
public class TimetableField {
	public int ListItem;
	public int Status;
	public string OriginID;
	public string DestinationID;
	public string ArriveID;
	public string DepartureID;
	public float ArriveTime;
	public float DepartureTime;
	public float TakeoffTime;
	public float StartTime;
	public int GateNum;
	public string GateName;
	public int GateTime;
	public bool IsDelayed;

	/// <summary>
	/// Time passed to the constructor; a forced SetGate measures the gate stay from it.
	/// </summary>
	private float GameTime;
	/// <summary>
	/// Set by SetGoaround so the next CheckTimes reports a delay; every CheckTimes call clears it.
	/// </summary>
	private bool forceDelay;
	/// <summary>
	/// Leg length used twice: arrival is one leg after the start, and takeoff is two legs after
	/// departure.
	/// </summary>
	private float PreviousTime;

	public TimetableField(int listItem, float currentTime, float flightTime, string arriveID, string originID, string departureID, string destinationID, bool checkTime, float previousTime){
		Status = 99;
		OriginID = string.Empty;
		DestinationID = string.Empty;
		ArriveID = string.Empty;
		DepartureID = string.Empty;
		GateNum = -1;
		GateName = string.Empty;
		GateTime = 1200;
		PreviousTime = 450;

		GameTime = currentTime;
		PreviousTime = previousTime;

		ListItem = listItem;
		OriginID = originID;
		DestinationID = destinationID;
		ArriveID = arriveID;
		DepartureID = departureID;

		// With checkTime the gate stay is the gap from now to the flight time, e.g. flight 1000
		// and now 400 give 600; otherwise it is a random 900 to 1199.
		if(checkTime)
			GateTime = (int)(flightTime - currentTime);
		else
			GateTime = UnityEngine.Random.Range(900, 1200);
		// Example: start 1000, leg 450 and gate stay 1000 give arrival 1450, departure 2450 and
		// takeoff 3350.
		StartTime = flightTime;
		ArriveTime = StartTime + PreviousTime;
		DepartureTime = ArriveTime + GateTime;
		TakeoffTime = DepartureTime + (PreviousTime * 2);

		// Flights whose time has already passed keep Status 99.
		if(flightTime >= currentTime)
			Status = 0;
	}

	/// <summary>
	/// Restarts the whole chain 600 after now, resets Status to 0 and makes the next CheckTimes
	/// report a delay.
	/// </summary>
	public virtual void SetGoaround(float currentTime){
		StartTime = currentTime + 600;
		ArriveTime = StartTime + PreviousTime;
		DepartureTime = ArriveTime + GateTime;
		TakeoffTime = DepartureTime + (PreviousTime * 2);
		Status = 0;
		forceDelay = true;
	}

	public virtual void SetGate(float currentTime, int gateNumber, string gateName, bool forceTime){
		if(!forceTime){
			// Without forceTime, departure is pushed out so at least GateTime remains (departure
			// 2000, now 1500, stay 1000 gives departure 2500); otherwise the stay shrinks to the
			// time left.
			if((DepartureTime - currentTime) < GateTime)
				DepartureTime = currentTime + GateTime;
			else
				GateTime = (int)(DepartureTime - currentTime);
		}else{
			// Forced: departure is now, and the gate stay becomes the time since construction.
			GateTime = (int)(currentTime - GameTime);
			DepartureTime = currentTime;
		}

		TakeoffTime = DepartureTime + (PreviousTime * 2);
		GateNum = gateNumber;
		GateName = gateName;
		Status = 3;
	}

	public virtual void SetGateClosed(float currentTime, int gateNumber, string gateName){
		// Status 98 is outside both ranges CheckTimes tests, so a parked flight only becomes
		// delayed through a pending forced delay.
		DepartureTime = currentTime + GateTime;
		TakeoffTime = DepartureTime + (PreviousTime * 2);
		GateNum = gateNumber;
		GateName = gateName;
		Status = 98;  //Parked;
	}

	/// <summary>
	/// Clears the gate and draws a new random stay; Status 4 makes CheckTimes compare against
	/// TakeoffTime.
	/// </summary>
	public virtual void SetPushback(){
		GateTime = UnityEngine.Random.Range(900, 1200);
		Status = 4;
		GateNum = -1;
		GateName = string.Empty;
	}

	public virtual void OpenGate(float currentTime){
		GateTime = UnityEngine.Random.Range(900, 1200);
		// Departure is half the new stay away, e.g. a stay of 1000 gives departure at now + 500.
		DepartureTime = currentTime + (GateTime * 0.5f);
		TakeoffTime = DepartureTime + (PreviousTime * 2);
		Status = 3;
	}

	/// <summary>
	/// Returns true only when IsDelayed turns from false to true; IsDelayed is never cleared here.
	/// Status below 3 is late after ArriveTime, 4 to 89 after TakeoffTime, and 3 or 90 and above
	/// only by a forced delay.
	/// </summary>
	public virtual bool CheckTimes(float currentTime){
		bool ret = false;
		bool delay = IsDelayed || forceDelay;

		if(Status < 3){
			if(ArriveTime < currentTime)
				delay = true;
		}else if(Status > 3 && Status < 90){
			if(TakeoffTime < currentTime)
				delay = true;
		}

		ret = (delay != IsDelayed);

		if(delay)
			IsDelayed = true;

		forceDelay = false;
		return ret;
	}
}

[Serializable]
public class TimetableLine : MonoBehaviour {
	public Image Airline;
	public Text Aircraft;
	public Text Flight;
	public Text FlightTime;
	public Text ToFrom;
	public Text Status;

	public virtual void setLine(string tIcon, string acft, string flt, string sTime, string airport, string gateName, int status, int lineType, bool isDelayed){
		string nFlt = flt;

		// An empty icon path clears the logo; otherwise the texture is wrapped in a centred sprite
		// at 100 pixels per unit.
		if(tIcon == string.Empty){
			Airline.sprite = null;
		}else{
			Texture2D nTexture = ResourceData.texture2DLoad(tIcon);
			Airline.sprite = Sprite.Create(nTexture, new Rect(0,0, nTexture.width, nTexture.height), new Vector2(0.5f, 0.5f), 100f);
		}

		// Flight codes longer than three characters that start with HHH are shown with N instead,
		// e.g. HHH123 becomes N123.
		if(nFlt.Length > 3)
			if(nFlt.Substring(0, 3) == "HHH")
				nFlt = "N" + nFlt.Substring(3);

		Aircraft.text = acft;
		Flight.text = nFlt;
		FlightTime.text = sTime;
		ToFrom.text = airport;

		Status.text = string.Empty;
		// Line type 1 with a gate name shows that name instead of a status; statuses outside 0 to
		// 4 leave the text empty.
		if((gateName != string.Empty) && (lineType == 1))
			Status.text = gateName;
		else{
			switch(status){
				case 0:
					if(isDelayed)
						Status.text = MainVars.correctString("DELAYED", "ATRASADO", "ATRASADO");
					else
						Status.text = MainVars.correctString("ESTIMATED", "ESTIMADO", "ESTIMADO");
					break;

				// Status 1 reads as confirmed, and status 2 as landed, only on line type 0; other
				// line types show estimated or delayed.
				case 1:
					if(isDelayed)
						Status.text = MainVars.correctString("DELAYED", "ATRASADO", "ATRASADO");
					else if(lineType == 0)
						Status.text = MainVars.correctString("CONFIRMED", "CONFIRMADO", "CONFIRMADO");
					else
						Status.text = MainVars.correctString("ESTIMATED", "ESTIMADO", "ESTIMADO");
					break;

				case 2:
					if(lineType == 0)
						Status.text = MainVars.correctString("LANDED", "POUSADO", "ATERRIZADO");
					else if(isDelayed)
						Status.text = MainVars.correctString("DELAYED", "ATRASADO", "ATRASADO");
					else
						Status.text = MainVars.correctString("ESTIMATED", "ESTIMADO", "ESTIMADO");
					break;

				case 3:
					Status.text = MainVars.correctString("BOARDING", "EMBARQUE", "EMBARQUE");
					break;

				case 4:
					Status.text = MainVars.correctString("DEPARTURE", "PARTIDA", "PARTIDA");
					break;
			}
		}
	}
}
