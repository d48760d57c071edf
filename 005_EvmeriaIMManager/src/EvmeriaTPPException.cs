using System;
using System.Runtime.Serialization;
using Evmeria.Business.Framework.Wpf.Services;

namespace Evmeria.IM.Manager
{
    /// <summary>
    /// Web Service Client Exception Exception
    /// </summary>
    [Serializable]
    public class EvmeriaTPPException : Exception
    {

        #region Constructors

        /// <summary>
        /// Constructs a generic apollotpp exception
        /// </summary>
        public EvmeriaTPPException()
        {
        }

        /// <summary>
        /// Constructs a apollotpp exception with a message
        /// </summary>
        public EvmeriaTPPException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructs a apollotpp exception with a message and an inner exception
        /// </summary>
        public EvmeriaTPPException(string message, Exception innerEx)
            : base(message, innerEx)
        {
        }

        /// <summary>
        /// Constructs a apollotpp exception from serialized data
        /// </summary>
        protected EvmeriaTPPException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        #endregion
    }
}
