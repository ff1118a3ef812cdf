using GooglePlayGames.OurUtils;
using System;

namespace GooglePlayGames.BasicApi.Events
{
	
    /// <summary>
    /// Canonical methods for using Google Play Games' Events feature.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Retrieves all of the events between from the game server.
        /// </summary>
        /// <param name="source">The source to retrieve the quest information
        /// from</param>
        /// <param name="callback">A callback to make when the request has
        /// completed.</param>
        void FetchAllEvents(DataSource source,
            Action<ResponseStatus, System.Collections.Generic.List<IEvent>> callback);


        /// <summary>
        /// Retrieves a single event by its id.
        /// </summary>
        /// <param name="source">The source to retrieve the quest information
        /// from</param>
        /// <param name="callback">A callback to make when the request has
        /// completed.</param>
        /// <param name="eventId">The id of the quest to retrieve.</param>
        void FetchEvent(DataSource source, string eventId,
            Action<ResponseStatus, IEvent> callback);


        /// <summary>
        /// Increments the event identified by the passed event id.
        /// </summary>
        /// <param name="eventId">The identifier for the event.</param>
        /// <param name="stepsToIncrement">The steps to increment the quest by.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
