// Stand-in for the Popular web service: ItemService.asmx and ProcessService.asmx over SOAP
// (SoapCore, XmlSerializer, namespace http://tempuri.org/) and ImageHandler.ashx, all answered
// from data.txt beside it. Listens where --urls says, 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using SoapCore;

namespace PopularWebService
{
	public class PopularData
	{
		public readonly List<string[]> Depots = new List<string[]>();
		public readonly List<string[]> Items = new List<string[]>();
		public readonly string Folder = AppContext.BaseDirectory;

		public PopularData()
		{
			foreach (string line in File.ReadAllLines(Path.Combine(Folder, "data.txt")))
			{
				string[] fields = line.Split('|');
				if (fields[0] == "depot")
					Depots.Add(fields.Skip(1).ToArray());
				else if (fields[0] == "item")
					Items.Add(fields.Skip(1).ToArray());
			}
		}
	}

	[ServiceContract(Namespace = "http://tempuri.org/")]
	public class ItemService
	{
		// Numbers go on from the start time, so that a restart does not hand out the same ones again.
		private static long lastBarcodeNumber = DateTimeOffset.UtcNow.ToUnixTimeSeconds() * 1000;
		private readonly PopularData data;

		public ItemService(PopularData data)
		{
			this.data = data;
		}

		[OperationContract]
		public string[] GetStockitemsClient(string clientID, string code)
		{
			return data.Items
				.Where(i => (new Guid(clientID) == Guid.Empty || new Guid(i[1]) == new Guid(clientID))
					&& i[6].Contains(code, StringComparison.OrdinalIgnoreCase))
				.Select(i => string.Join("|", i[0], i[2], i[3], i[4], i[5], i[6], i[7]))
				.ToArray();
		}

		[OperationContract]
		public string GetBarcodeNumberByDepot(string stockCode, Guid depotID)
		{
			if (!data.Items.Any(i => i[6] == stockCode))
				throw new FaultException("Unknown stock code " + stockCode);
			if (!data.Depots.Any(d => new Guid(d[0]) == depotID))
				throw new FaultException("Unknown depot " + depotID);
			return Interlocked.Increment(ref lastBarcodeNumber).ToString();
		}
	}

	[ServiceContract(Namespace = "http://tempuri.org/")]
	public class ProcessService
	{
		private readonly PopularData data;

		public ProcessService(PopularData data)
		{
			this.data = data;
		}

		[OperationContract]
		[return: XmlElement("GetDepotsResult")]
		public DataSet GetDepots()
		{
			DataTable table = new DataTable("Depots");
			table.Columns.Add("DepotID", typeof(string));
			table.Columns.Add("Name", typeof(string));
			foreach (string[] depot in data.Depots)
				table.Rows.Add(depot[0], depot[1]);
			DataSet dataSet = new DataSet("Depots");
			dataSet.Tables.Add(table);
			return dataSet;
		}
	}

	public static class Program
	{
		public static void Main(string[] args)
		{
			WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
			builder.Services.AddSoapCore();
			builder.Services.AddSingleton<PopularData>();
			builder.Services.AddSingleton<ItemService>();
			builder.Services.AddSingleton<ProcessService>();
			WebApplication app = builder.Build();

			IApplicationBuilder soap = app;
			soap.UseSoapEndpoint<ItemService>("/ItemService.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
			soap.UseSoapEndpoint<ProcessService>("/ProcessService.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
			app.MapGet("/ImageHandler.ashx", (string id, PopularData data) =>
			{
				string[] item = data.Items.FirstOrDefault(i => Guid.TryParse(id, out Guid g) && new Guid(i[7]) == g);
				return item == null ? Results.NotFound() : Results.File(Path.Combine(data.Folder, "images", item[8]), "image/png");
			});
			app.Run();
		}
	}
}
