using UnityEngine;

using UnityEngine.UI;


using System;

using System.Linq;

public class TG_SpecialEventManager : MonoBehaviour
{
    public static TG_SpecialEventManager instance;

    public EventData[] eventData;

    [System.Serializable]
    public class EventReward
    {
        public int heroID;
        /// <summary>
        /// Days are counted from 0, so 0..6 covers a seven-day event.
        /// </summary>
        [Range(0,6)][Tooltip("Day start from 0")] public int unloctAtDay;
        public Sprite heroSprite;
    }

    [System.Serializable]
    public class EventData
    {
        public string eventName;
        public bool isEventActice;

        public bool repeatYearly;

        [Tooltip("if repeat yearly, leave event year to 0")][Header("Starting Date")] public int eventStartYear;
        public int eventStartMonth;
        public int eventStartDay;

        [Header("Ending Date")][Tooltip("if repeat yearly, leave event year to 0")] public int eventEndYear;
        public int eventEndMonth;
        public int eventEndDay;

        [Header("Event Rewards")] public EventReward[] eventReward;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // A duplicate is destroyed, but the rest of Awake still runs on it.
            Destroy(gameObject);
        }

        // Only the event named "Christmas" is checked. GetEventByName returns null when no entry
        // has that name, and then nothing is checked.
        EventData xmasEvent = GetEventByName("Christmas");
        DateTime dateAtm = DateTime.Now;

        // Year fields are ignored, and the window runs from the start day to the end of the start
        // month, then into the end month. Example: start 20/12 and end 5/1 is active 20-31 Dec and
        // 1-5 Jan. When the start and end months are the same, the window runs from the start day
        // to the end day. A matching month with an out-of-range day clears the flag.
        if (xmasEvent != null && xmasEvent.repeatYearly)
        {
            if (dateAtm.Month == xmasEvent.eventStartMonth)
            {
                xmasEvent.isEventActice = dateAtm.Day >= xmasEvent.eventStartDay
                    && (xmasEvent.eventStartMonth != xmasEvent.eventEndMonth || dateAtm.Day <= xmasEvent.eventEndDay);
            }
            else if (dateAtm.Month == xmasEvent.eventEndMonth)
            {
                xmasEvent.isEventActice = dateAtm.Day <= xmasEvent.eventEndDay;
            }
            else
                xmasEvent.isEventActice = false;
        }
    }

    public EventData GetEventByName(string name)
    {
        for (int i = 0; i < eventData.Length; i++)
        {
            if (eventData[i].eventName == name)
            {
                return eventData[i];
            }
        }
        return null;
    }
}
