/*
 * Runs condition-driven events once per update. EventManager checks every listed Event. An Event
 * fires all its effects when any active CauseGroup has every cause return true, or on every check
 * when it has no groups at all. Both EventManager and Event queue additions and removals in side
 * lists and apply them at a fixed point, so a list is never changed while it is being iterated.
 * EventManager applies its queues after the checks; Event applies its effect queues before
 * evaluating causes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameFrame
{
    public class EventManager
    {
        public bool IsActive;

        public List<Event> Events = new List<Event>();

        public List<Event> Events_to_Remove = new List<Event>();
        public List<Event> Events_to_Add = new List<Event>();

        public EventManager()
        {
            IsActive = true;
        }

        /// <summary>
        /// Checks run first and the queues merge only afterwards, because changing Events inside
        /// the foreach would throw. An event queued during a check is first checked on the next
        /// Update. Adds are applied before removes, so an event queued both ways in one frame ends
        /// up out of Events.
        /// </summary>
        public void Update()
        {
            if (IsActive)
            {
                foreach (Event e in Events) e.Check();

                foreach (Event e in Events_to_Add) Events.Add(e);
                foreach (Event e in Events_to_Remove) Events.Remove(e); 
                Events_to_Add.Clear(); Events_to_Remove.Clear();
            }
        }

        /// <summary>
        /// Skipped only when the event is already live in Events; otherwise it waits in
        /// Events_to_Add until the next Update.
        /// </summary>
        public void Add_Event(Event _event) { if (!Events.Contains(_event)) Events_to_Add.Add(_event); }
        public void Remove_Event(Event _event) { Events_to_Remove.Add(_event); }
    }

    public class Event
    {
        public bool IsActive;
        public string ID;

        public List<CauseGroup> CauseGroups = new List<CauseGroup>();
        private List<EventEffect> Effects = new List<EventEffect>();
        private List<EventEffect> Effects_to_Remove = new List<EventEffect>();
        private List<EventEffect> Effects_to_Add = new List<EventEffect>();
 
        public Event()
        {
            IsActive = true;
        }

        public void Check()
        {
            if (IsActive)
            {
                // Effect changes queued before this check apply first; one queued during this
                // check waits, so an effect added now first fires on the next passing check.
                foreach (EventEffect e in Effects_to_Add) Effects.Add(e);
                foreach (EventEffect e in Effects_to_Remove) Effects.Remove(e); 
                Effects_to_Add.Clear(); Effects_to_Remove.Clear();

                // Groups are ORed and the causes inside a group ANDed. With groups [A and B, C],
                // where A is true and B is false, the first group fails at B, then C true sets
                // effect_on. Causes after the first false one, and groups after the first passing
                // one, are never invoked. An active group with no causes passes. Inactive groups
                // are skipped, so an event whose groups are all inactive never fires.
                bool causegroup_active = true;
                bool effect_on = false;
                foreach (CauseGroup g in CauseGroups)
                {
                    if (g.IsActive)
                    {
                        causegroup_active = true;
                        foreach (EventCause c in g.Causes)
                        {
                            if (!c.Invoke())
                            {
                                causegroup_active = false;
                                break;
                            }
                        }

                        if (causegroup_active)
                        {
                            effect_on = true;
                            break;
                        }
                    }
                }

                // Execute effects.
                if (effect_on || CauseGroups.Count == 0)
                    foreach (EventEffect e in Effects) e.Invoke();
            }
        }

        // Manager Interface
        public void Add_to_Manager(EventManager manager) { if (!manager.Events.Contains(this)) manager.Events_to_Add.Add(this); }
        /// <summary>
        /// Removal is queued without any check and takes effect at the manager's next Update, the
        /// same as EventManager.Remove_Event.
        /// </summary>
        public void Remove_From_Manager(EventManager manager) { manager.Events_to_Remove.Add(this); }

        public void Add_CauseGroup(CauseGroup cause_group) { if (!CauseGroups.Contains(cause_group)) CauseGroups.Add(cause_group); }
        public void Remove_CauseGroup(CauseGroup cause_group) { CauseGroups.Remove(cause_group); }

        /// <summary>
        /// Queued like manager additions and merged at the start of the next active Check.
        /// </summary>
        public void Add_Effect(EventEffect effect) { if (!Effects.Contains(effect)) Effects_to_Add.Add(effect); }
        public void Remove_Effect(EventEffect effect) { Effects_to_Remove.Add(effect); }
    }

    public class CauseGroup
    {
        public bool IsActive;

        public List<EventCause> Causes = new List<EventCause>();
        
        public CauseGroup()
        {
            IsActive = true;
        }
        /// <summary>
        /// Copies the array while skipping repeats, so a cause listed twice is kept once, and later
        /// changes to the array do not touch Causes.
        /// </summary>
        public CauseGroup(EventCause[] causes)
        {
            IsActive = true;
            foreach (EventCause cause in causes) if (!Causes.Contains(cause)) Causes.Add(cause);
        }

        public void Add_Cause(EventCause cause) { if (!Causes.Contains(cause)) Causes.Add(cause); }
        public void Remove_Cause(EventCause cause) { Causes.Remove(cause); }
    }
}
