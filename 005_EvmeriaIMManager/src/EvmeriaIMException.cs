using System;
using System.Runtime.Serialization;
using Evmeria.Business.Framework.Wpf.Services;

namespace Evmeria.IM.Manager
{
    /// <summary>
    /// Web Service Client Exception Exception
    /// </summary>
    [Serializable]
    public class EvmeriaIMException : Exception
    {

        #region Constructors

        /// <summary>
        /// Constructs a generic EvmeriaIMException
        /// </summary>
        public EvmeriaIMException()
        {
        }

        /// <summary>
        /// Constructs a EvmeriaIMException with a message
        /// </summary>
        /// <param name="message"></param>
        public EvmeriaIMException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructs a EvmeriaIMException with a message and an inner exception
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerEx"></param>
        public EvmeriaIMException(string message, Exception innerEx)
            : base(message, innerEx)
        {
        }

        /// <summary>
        /// Constructs a EvmeriaIMException from serialized data
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected EvmeriaIMException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        #endregion
    }
}
