/*
 * Family of tour launch states, each a nested subclass of TourLaunchStatus that a consumer tells
 * apart by type. NothingIsHappening and GettingMeta carry no data. Launching carries the parsed
 * meta and chosen resolution, and Playing and Stopping add the running ITourObject. The failure
 * states carry either a coded reason with the tour id or the exception that caused them.
 */
using System;
using Core;
using Core.Utils.TourMetaDataDeserializing;


namespace Domain.Entities
{
    /// <summary>
    /// Инициализация тура
    /// </summary>
    public class TourLaunchStatus
    {
        public class NothingIsHappening : TourLaunchStatus
        {
        }

        public class GettingMeta : TourLaunchStatus
        {
        }

        /// <summary>
        /// The meta is known and the resolution chosen, but there is no tour object yet.
        /// </summary>
        public class Launching : TourLaunchStatus
        {
            public readonly TourMetaData Meta;
            public readonly int Resolution;

            public Launching(TourMetaData meta, int resolution)
            {
                Meta = meta;
                Resolution = resolution;
            }
        }

        /// <summary>
        /// The same data as Launching, plus the running tour object.
        /// </summary>
        public class Playing : TourLaunchStatus
        {
            public readonly TourMetaData Meta;
            public readonly int Resolution;
            public readonly ITourObject TourObject;

            public Playing(TourMetaData meta, int resolution, ITourObject tourObject)
            {
                Meta = meta;
                Resolution = resolution;
                TourObject = tourObject;
            }
        }

        /// <summary>
        /// Identifies the tour whose meta could not be obtained and gives a coded reason; no
        /// exception is kept.
        /// </summary>
        public class MetaNotFound : TourLaunchStatus
        {
            public enum ErrorMessage
            {
                BadInternet,
                GetMetaError,
                TourOnMobile
            }
            
            public readonly int TourId;
            public readonly ErrorMessage errorMessage;

            public MetaNotFound(int tourId, ErrorMessage errorMessage)
            {
                TourId = tourId;
                this.errorMessage = errorMessage;
            }
        }

        /// <summary>
        /// Holds the same three values as Playing, including the tour object.
        /// </summary>
        public class Stopping : TourLaunchStatus
        {
            public readonly TourMetaData Meta;
            public readonly int Resolution;
            public readonly ITourObject TourObject;

            public Stopping(TourMetaData meta, int resolution, ITourObject tourObject)
            {
                Meta = meta;
                Resolution = resolution;
                TourObject = tourObject;
            }
        }

        /// <summary>
        /// UnableToReadMeta, FailedToLaunchTour and CancelLaunch each keep only the Exception
        /// passed to their constructor.
        /// </summary>
        public class UnableToReadMeta : TourLaunchStatus
        {
            public readonly Exception Cause;

            public UnableToReadMeta(Exception cause)
            {
                Cause = cause;
            }
        }

        public class FailedToLaunchTour : TourLaunchStatus
        {
            public readonly Exception Cause;

            public FailedToLaunchTour(Exception cause)
            {
                Cause = cause;
            }
        }

        public class CancelLaunch : TourLaunchStatus
        {
            public readonly Exception Cause;

            public CancelLaunch(Exception cause)
            {
                Cause = cause;
            }
        }
    }
}
