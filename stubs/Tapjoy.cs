// Stand-in for the Tapjoy offer SDK: no server is reached, so no offer can be completed and the
// points total is 0; the offer wall prints a line.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TapjoyPlugin
{
	/// <summary>Raised with the points total.</summary>
	public static Action<int> getTapPointsSucceeded = delegate { };

	public static void RequestTapjoyConnect(string appId, string secretKey, Dictionary<string, object> flags) => Debug.Log("[offers] connected");
	public static void GetTapPoints() => getTapPointsSucceeded(0);
	public static void ShowOffers() => Debug.Log("[offers] offer wall shown");
}

public interface ITapjoyEvent
{
	void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable);
	void SendEventFailed(TapjoyEvent tapjoyEvent, string error);
	void ContentDidAppear(TapjoyEvent tapjoyEvent);
	void ContentDidDisappear(TapjoyEvent tapjoyEvent);
	void ContentIsReady(TapjoyEvent tapjoyEvent, int status);
	void DidRequestAction(TapjoyEvent tapjoyEvent, TapjoyEventRequest request);
}

public class TapjoyEvent
{
	readonly string name;
	readonly ITapjoyEvent handler;
	public TapjoyEvent(string name, ITapjoyEvent handler) { this.name = name; this.handler = handler; }
	public string GetName() => name;
	public void EnablePreload(bool preload) { }
	/// <summary>No content is to be had here.</summary>
	public void Send() => handler.SendEventSucceeded(this, false);
}

public class TapjoyEventRequest
{
	public int type, quantity;
	public string identifier;
	public void EventRequestCompleted() { }
}
