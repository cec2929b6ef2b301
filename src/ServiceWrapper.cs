/*
 * Creates the web service client and points it at Services/svcOutlookAddin.asmx under the given
 * server address.
 */
using System;
using WelveVex.ZallaLioService;

namespace WelveVex
{
	public class ServiceWrapper
	{
		private svcOutlookAddin _service;

		public ServiceWrapper(Uri serverAddress)
		{
			_service = new svcOutlookAddin();
			if(!serverAddress.AbsolutePath.EndsWith("/"))
			{
				serverAddress = new Uri(serverAddress.AbsoluteUri + "/");
			}
			_service.Url = new Uri(serverAddress, "Services/svcOutlookAddin.asmx").AbsoluteUri;
		}

		public svcOutlookAddin Service
		{
			get
			{
				return _service;
			}
		}
	}

}
