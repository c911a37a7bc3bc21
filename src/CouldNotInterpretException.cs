namespace System.Lua
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The exception that is thrown when a <see cref="LuaReader"/> cannot interpret a Lua chunk.
    /// </summary>
    [Serializable]
    public class CouldNotInterpretException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CouldNotInterpretException" /> class.
        /// </summary>
        public CouldNotInterpretException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CouldNotInterpretException" /> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public CouldNotInterpretException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CouldNotInterpretException" /> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public CouldNotInterpretException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CouldNotInterpretException" /> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected CouldNotInterpretException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
