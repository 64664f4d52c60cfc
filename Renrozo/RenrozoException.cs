/*
 * Defines the serializable, COM-visible exception type used throughout this assembly, derived
 * directly from Exception. The parameterless constructor supplies a fixed default message. The
 * other public constructors pass the caller's message, and optionally an inner exception, straight
 * to the base class. The protected constructor rebuilds an instance from serialized data, which
 * lets the exception cross serialization boundaries.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;

namespace Renrozo {
    /// <summary>
	/// Base exception of all exceptions in this assembly.
	/// This class defines the execption used throughout this assembly.
	/// </summary>
    [Serializable]
	[ComVisible(true)]
    public class RenrozoException : Exception {

        #region Declarations and Definitions

        /// <summary>
        /// Initializes a new instance of the <see cref="RenrozoException"/> class.
        /// </summary>
        /// <param name="serializationInfo">SerializationInfo.</param>
        /// <param name="streamContext">StreamingContext.</param>
        protected RenrozoException( SerializationInfo serializationInfo, StreamingContext streamContext)
            : base(serializationInfo, streamContext) {
        }

        /// <summary>
        /// Used only by the parameterless constructor. As a private const it is fixed at compile
        /// time and cannot differ between instances.
        /// </summary>
        const string DefaultMessage = "General Error occurred";

        #endregion Declarations and definitions


	    #region Object Creation and Destruction

	    /// <summary>
	    /// Initializes a new instance of the <see cref="RenrozoException"/> class.
	    /// </summary>
	    public RenrozoException()
            : base(DefaultMessage) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenrozoException"/> class.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        public RenrozoException(string errorMessage)
            : base(errorMessage) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenrozoException"/> class.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="baseException">The base exception.</param>
        public RenrozoException(string errorMessage, Exception baseException)
            : base(errorMessage, baseException) {
        }

		#endregion Object Creation and Destruction

    }

}
