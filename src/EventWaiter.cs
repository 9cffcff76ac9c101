/*
 * Delays firing a named EventManager event by a number of frames or by seconds of game time.
 * Requests go to a pending list and join the active list at the next Update, which counts each one
 * down and fires and removes it when it expires.
 */
using System.Collections.Generic;
using UnityEngine;

public enum EventCounterType
{
	FRAME,
	TIME
};

public class EventCounter
{
	public EventCounterType m_Type;
	public int frameLeft;
	public float timeLeft;
	public string eventName;
}

public class EventWaiter : MonoBehaviour
{

	static private EventWaiter m_sInstance;

	private List<EventCounter> m_EventList = new List<EventCounter>();
	private List<EventCounter> m_ToAddEventList = new List<EventCounter>();

	public static EventWaiter Instance
	{
		get
		{
			return m_sInstance;
		}
	}

	void Awake()
	{
		m_sInstance = this;
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// Pending requests join first, so any added during the loop below, including by listeners
		// it fires, wait for the following Update.
		for (int i = 0;i < m_ToAddEventList.Count;i++)
		{
			m_EventList.Add(m_ToAddEventList[i]);
		}
		m_ToAddEventList.Clear();

		int i2 = 0;
		while (i2 < m_EventList.Count)
		{
			bool hasTriggered = false;
			EventCounter e = m_EventList[i2];
			if (e.m_Type == EventCounterType.FRAME)
			{
				// A next-frame request starts at 1, so it fires in the first Update after it
				// joins.
				e.frameLeft--;
				if (e.frameLeft == 0)
				{
					EventManager.TriggerEvent(e.eventName);
					// The index is not advanced after removal, so the element shifted into this
					// slot is still checked.
					m_EventList.RemoveAt(i2);

					hasTriggered = true;
				}
			}
			else
			{
				e.timeLeft -= Time.deltaTime;
				// A time of zero or less fires on the first Update.
				if (e.timeLeft <= 0)
				{
					EventManager.TriggerEvent(e.eventName);
					m_EventList.RemoveAt(i2);

					hasTriggered = true;
				}
			}

			if (!hasTriggered)
			{
				i2++;
			}
		}
	}

	public void TriggerEventNextFrame(string eventName)
	{
		EventCounter e = new EventCounter();
		e.m_Type = EventCounterType.FRAME;
		e.frameLeft = 1;
		e.eventName = eventName;

		m_ToAddEventList.Add(e);
	}

	public void TriggerEventAfterSeconds(string eventName, float time)
	{
		EventCounter e = new EventCounter();
		e.m_Type = EventCounterType.TIME;
		e.timeLeft = time;
		e.eventName = eventName;

		m_ToAddEventList.Add(e);
	}
}
