/*
 * Declares an event visibility enum numbered from 1, and an interface that fetches all events or
 * one event by id through callbacks and increments an event.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames.BasicApi.Events
{
    public enum EventVisibility
    {
        Hidden = 1,
        Revealed = 2,
    };

    public interface IEventsClient
    {
        void FetchAllEvents(DataSource source,
                            Action<ResponseStatus, List<IEvent>> callback);

        void FetchEvent(DataSource source, String eventId,
                        Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// The step count is unsigned, so a caller cannot pass a negative increment.
        /// </summary>
        void IncrementEvent(String eventId, uint stepsToIncrement);
    }
}
