namespace Dorvodor.Xvds
{
	/// <summary>
	/// Implements a logger for the XV Diagnostic Streaming API.
	/// </summary>
	public static class XvdsLogger
	{
		static string logFilename;
		static int logMaxFileSize;
		static LogAuthor[] logAuthors;
		static bool loggingStarted;

		/// <summary>
		/// Gets the log authors.
		/// </summary>
		public static LogAuthor[] Authors
		{
			get { return logAuthors; }
		}
		/// <summary>
		/// Gets the log file name.
		/// </summary>
		public static string Filename
		{
			get { return logFilename; }
		}
		/// <summary>
		/// Gets a value indicating whether the logging has been started.
		/// </summary>
		public static bool LoggingStarted
		{
			get { return loggingStarted; }
		}
		/// <summary>
		/// Gets the maximum size of the log file after wich the log is overwritten (0 to disable).
		/// </summary>
		public static int MaxFileSize
		{
			get { return logMaxFileSize; }
		}

		/// <summary>
		/// Starts logging.
		/// </summary>
		/// <param name="filename">Log file name.</param>
		/// <param name="maxFileSize">Maximum size of the log file after wich the log is overwritten or 0 to disable.</param>
		/// <param name="authors">Logger authors.</param>
		/// <param name="options">Log file options.</param>
		public static void Start(string filename, int maxFileSize, LogAuthor[] authors, LogFileOptions options)
		{
			// The logger is created before any state is stored, so a failed creation leaves the
			// previous filename, size and authors unchanged.
			short error = SingletonHolder081.dsl(filename, maxFileSize, options);
			if (error != 0)
			{
				// Logger creation error happened.
				throw new XvdsException(error);
			}

			// These fields are set before the authors are enabled, so if enabling fails they
			// already hold the new values while LoggingStarted keeps its previous value.
			logFilename = filename;
			logMaxFileSize = maxFileSize;
			logAuthors = authors;

			// Authors must not be null here, because its Length is read even though the creation
			// step above has already run.
			error = SingletonHolder079.dsh(authors, authors.Length);
			if (error != 0)
			{
				// Logger Enable error happened.
				throw new XvdsException(error);
			}

			// LoggingStarted is only updated once both interface calls have returned zero.
			loggingStarted = EmbeddedData.GetInt(3) != 0;
		}

		/// <summary>
		/// Stops logging.
		/// </summary>
		public static void Stop()
		{
			// If destruction fails, the exception is thrown before any state is cleared, so the
			// properties still report the running logger.
			short error = SingletonHolder082.dsn();
			if (error != 0)
			{
				// Logger destruction error happened.
				throw new XvdsException(error);
			}

			loggingStarted = EmbeddedData.GetInt(1) != 0;
			logMaxFileSize = EmbeddedData.GetInt(1);
			logFilename = null;
			logAuthors = null;
		}

		/// <summary>
		/// Writes a message in the log file.
		/// </summary>
		/// <param name="message">Message to write.</param>
		/// <param name="author">Message author.</param>
		public static void Write(string message, LogAuthor author)
		{
			// Supplies a default severity and default entry options, so all overloads go through
			// one write path.
			Write(message, author, (LogSeverity)EmbeddedData.GetInt(2), (LogEntryOptions)EmbeddedData.GetInt(1));
		}
		/// <summary>
		/// Writes a message in the log file.
		/// </summary>
		/// <param name="message">Message to write.</param>
		/// <param name="author">Message author.</param>
		/// <param name="severity">Message severity.</param>
		public static void Write(string message, LogAuthor author, LogSeverity severity)
		{
			Write(message, author, severity, (LogEntryOptions)EmbeddedData.GetInt(1));
		}
		/// <summary>
		/// Writes a message in the log file.
		/// </summary>
		/// <param name="message">Message to write.</param>
		/// <param name="author">Message author.</param>
		/// <param name="severity">Message severity.</param>
		/// <param name="options">Message options.</param>
		public static void Write(string message, LogAuthor author, LogSeverity severity, LogEntryOptions options)
		{
			// The first argument is computed on every write, immediately before the message is
			// passed to the interface.
			short error = SingletonHolder083.dsp(SingletonHolder235.eeh(SingletonHolder234.eef()), severity, options, author, message);
			if (error != 0)
			{
				// Log write error happened.
				throw new XvdsException(error);
			}
		}
	}
}
