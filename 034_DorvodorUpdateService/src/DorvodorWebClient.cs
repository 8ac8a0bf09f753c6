/*
 * A WebClient that applies its Timeout, in milliseconds, to each request it creates.
 */
using System;
using System.Net;

namespace Dorvodor.UpdateService
{
	internal class DorvodorWebClient : WebClient
	{
		public int Timeout
		{
			get;
			set;
		}

		protected override WebRequest GetWebRequest(Uri address)
		{
			WebRequest baseRequest = base.GetWebRequest(address);
			baseRequest.Timeout = Timeout;
			HttpWebRequest httpRequest = baseRequest as HttpWebRequest;
			if (httpRequest != null)
			{
				// Only HttpWebRequest has ReadWriteTimeout, so other request types get only the
				// overall Timeout.
				httpRequest.ReadWriteTimeout = Timeout;
			}
			return baseRequest;
		}
	}
}
