/*
 * Runs timed callbacks against Unity's game clock. An ActEvent carries an absolute trigger time
 * and a one-shot callback, and the ActEventManager singleton keeps pending events in a linked
 * list. Each manager Update fires every event whose time has come and drops it from the list. Once
 * the list is empty, it calls the registered finish handlers a single time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utility.Export;
using Common;

namespace Client.Act
{
    /// <summary>
    /// One scheduled action. TriggerTime is compared with Time.time, so it is an absolute time in
    /// seconds rather than a delay, and the default of 0 fires on the next manager Update.
    /// </summary>
    public class ActEvent
    {
        public float TriggerTime
        {
            get { return m_fTriggerTime; }
            set { m_fTriggerTime = value; }
        }

        public object Param { get; set; }

        public Action<ActEvent> TriggerCallBack { get; set; }

        protected float m_fTriggerTime = 0.0f;

        public ActEvent()
        {

        }

        public virtual void Trigger()
        {
            if (TriggerCallBack != null)
            {
                // The callback is cleared before it runs, so it fires at most once, and a new
                // callback assigned from inside it is kept rather than wiped.
                Action<ActEvent> tempHandle = TriggerCallBack;
                TriggerCallBack = null;
                tempHandle(this);
            }
        }

        /// <summary>
        /// Returns the event to an unscheduled state; Param keeps its value.
        /// </summary>
        public void Reset()
        {
            m_fTriggerTime = 0.0f;
            TriggerCallBack = null;

        }
    }

    public class ActEventManager : Singleton<ActEventManager>
    {
        public ActEventManager()
        {

        }

        public void AddEvent(ActEvent actEvent)
        {
            if (actEvent == null)
            {
                return;
            }

            m_listActEvent.AddLast(actEvent);
        }

        public void RegisterActFinishEventHandle(Action eventHandler)
        {
            if (eventHandler == null)
            {
                return;
            }

            // Handlers accumulate as a multicast delegate, all run together once and are then
            // dropped; one registered while the list is already empty runs on the next Update.
            m_eventHandlerOnActFinish += eventHandler;
        }

        public void Update()
        {
            try
            {
                float fCurrentTime = Time.time;

                LinkedListNode<ActEvent> node = m_listActEvent.First;
                while (node != null)
                {
                    // Next is read before the current node may be removed, because a removed node
                    // no longer links into the list.
                    LinkedListNode<ActEvent> nextNode = node.Next;

                    ActEvent actEvent = node.Value;

                    if (fCurrentTime >= actEvent.TriggerTime)
                    {
                        try
                        {
                            actEvent.Trigger();
                        }
                        catch (System.Exception e)
                        {
                            m_log.Fatal(e.ToString());
                        }
                        
                        // Removal happens even when the callback threw, so a failing event is
                        // logged once and never retried.
                        m_listActEvent.Remove(node);
                    }

                    node = nextNode;
                }

                if (m_eventHandlerOnActFinish != null)
                {
                    if (m_listActEvent.Count == 0)
                    {
                        Action tempHandle = m_eventHandlerOnActFinish;
                        m_eventHandlerOnActFinish = null;
                        tempHandle();
                    }
                }
            }
            catch (System.Exception e)
            {
                m_log.Fatal(e.ToString());
            }
        }

        private LinkedList<ActEvent> m_listActEvent = new LinkedList<ActEvent>();

        private Action m_eventHandlerOnActFinish = null;
        
        private IXLog m_log = XLog.GetLog<ActEventManager>();
    }
}
