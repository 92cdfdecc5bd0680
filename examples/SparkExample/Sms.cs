using System;
using System.Net;
using Spark.Communication;

static partial class Program
{
	/// <summary>
	/// Sends an SMS through the ICQ SMS stand-in (stubs/IcqSms).
	/// Arguments: the stand-in's address, uin, password and optionally a phone number.
	/// </summary>
	static void SendSms(string[] args)
	{
		StandInCreator.Base = args[0].TrimEnd('/');
		WebRequest.RegisterPrefix("https://www.icq.com/", new StandInCreator());
		SmsClient client = new SmsClient(int.Parse(args[1]), args[2]);
		client.Connect();
		int phone = args.Length > 3 ? int.Parse(args[3]) : 1701234567;
		bool sent = client.Send(49, 1, phone, "Hello from the Spark example");
		Console.WriteLine(sent ? "SMS sent to {0}" : "SMS to {0} not sent", phone);
	}

	/// <summary>
	/// Points SmsClient's fixed https addresses at the stand-in.
	/// </summary>
	class StandInCreator : IWebRequestCreate
	{
		public static string Base;

		public WebRequest Create(Uri uri)
		{
			return WebRequest.CreateDefault(new Uri(Base + uri.PathAndQuery));
		}
	}
}
