/*
 * Status message that holds a status and an error, each as a code and a text. Every property is a
 * plain getter and setter over its own field, with no change notification.
 */
namespace at.pelvenix.pharao.web20.WsMessaging
{
	public class PharaoWeb20StatusMessage
	{
		private int    _statusCode;
		private string _statusText;
		private int    _errorCode;
		private string _errorText;

		public int StatusCode
		{
			get { return _statusCode;  }
			set { _statusCode = value; }
		}

		public string StatusText
		{
			get { return _statusText;  }
			set { _statusText = value; }
		}

		public int ErrorCode
		{
			get { return _errorCode;  }
			set { _errorCode = value; }
		}

		public string ErrorText
		{
			get { return _errorText;  }
			set { _errorText = value; }
		}

		/// <summary>
		/// Codes start at -1 and texts as empty strings, so an unfilled message has no null texts
		/// and does not show code 0.
		/// </summary>
		public PharaoWeb20StatusMessage()
		{
			_statusCode   = -1;
			_errorCode    = -1;
			_errorText    = "";
			_statusText   = "";
		}
	}
}
