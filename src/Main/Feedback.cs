/*
 * Collects a feedback item from the user and posts it to the URL in the FeedbackUrl app setting as
 * a multipart/form-data request. Send runs DoSendPostRequest under a progress dialog.
 * DoSendPostRequest builds the body through GetRequestData, which encodes the GetParameterMap
 * fields plus an optional uploaded file with WriteUploadFileData. Any failure along the way is
 * turned into an info dialog and a false result. On success, the case number parsed from the
 * response body is shown to the user.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using Zenranix.Modeler.Utility;

namespace Zenranix.Modeler.Main
{
	public class Feedback
	{
		/// <summary>
		/// 600000 milliseconds, used for both the overall and the read/write timeout so large
		/// uploads are not cut off.
		/// </summary>
		private const int TEN_MINUTES = 600000;
		private const string ZENRANIX_5_FEEDBACK_PROJECT_ID = "YOUR_FEEDBACK_PROJECT_ID";

		/// <summary>
		/// Subject, Details and UploadFilePath start empty rather than null, so the form encoder
		/// and the file-path check see strings. The type defaults to Issue.
		/// </summary>
		public Feedback(string emailAddress)
		{
			EmailAddress = emailAddress;
			// The display name is the text before the first "@", or the whole string when there is
			// none. Its dots become spaces, and it is title-cased with the listed words passed to
			// TitleCase.
			UserName = EmailAddress.Contains("@") ? EmailAddress.Substring(0, EmailAddress.IndexOf("@", StringComparison.InvariantCulture)) : EmailAddress;
			UserName = UserName.Replace('.', ' ').TitleCase("van", "de", "der", "den", "het", "'t");
			Type = FeedbackType.Issue;
			Subject = "";
			Details = "";
			UploadFilePath = "";
		}

		private string UserName { get; set; }
		private string EmailAddress { get; set; }
		public FeedbackType Type { get; set; }
		public string Subject { get; set; }
		public string Details { get; set; }
		public string UploadFilePath { get; set; }

		/// <summary>
		/// Exceptions thrown inside the progress action, including the ApplicationExceptions in
		/// DoSendPostRequest, are caught here. The full exception text goes into the dialog's
		/// details.
		/// </summary>
		public bool Send()
		{
			try
			{
				Dialogs.ProgressDo("Sending feedback...", DoSendPostRequest);
				return true;
			}
			catch (Exception e)
			{
				Dialogs.Info("Sending feedback failed. Please check your internet connection. " +
					Environment.NewLine + Environment.NewLine + "Alternatively, you can send your feedback through the Zenranix Support Portal.", e.ToString());
				return false;
			}
		}

		private void DoSendPostRequest()
		{
			string contentType;

			// The content type is an out value because the boundary is only known once the body
			// has been written.
			var parameters = GetRequestData(out contentType);

			var webRequest = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["FeedbackUrl"]);
			webRequest.Timeout = TEN_MINUTES;
			webRequest.ReadWriteTimeout = TEN_MINUTES;
			webRequest.Method = "POST";
			webRequest.KeepAlive = true;
			webRequest.ContentType = contentType;
			// The body is fully buffered first, so its exact length can be set before the request
			// stream is opened.
			webRequest.ContentLength = parameters.Length;

			var requestStream = webRequest.GetRequestStream();
			requestStream.Write(parameters, 0, parameters.Length);

			// A status other than 200 throws, and so does a body that is not a plain integer. Both
			// send control to the catch in Send.
			using (var webResponse = (HttpWebResponse)webRequest.GetResponse())
			{
				var statusCode = webResponse.StatusCode;
				if (statusCode != HttpStatusCode.OK)
				{
					throw new ApplicationException($"Received HTTP status code {statusCode}");
				}

				var responseStream = webResponse.GetResponseStream();
				if (responseStream == null)
				{
					throw new ApplicationException("Could not create stream from response.");
				}

				var reader = new StreamReader(responseStream);
				var responseText = reader.ReadToEnd();
				int caseNumber;
				if (!int.TryParse(responseText, out caseNumber))
				{
					throw new ApplicationException("Malformed response: " + responseText);
				}

				Dialogs.Info(
					$"Thank you for your feedback. Feedback item #{caseNumber} has been submitted successfully.");
			}
		}

		/// <summary>
		/// WriteUploadFileData closes the memory stream, but MemoryStream.ToArray still returns the
		/// written bytes after closing.
		/// </summary>
		private byte[] GetRequestData(out string contentType)
		{
			using (var memoryStream = new MemoryStream())
			{
				var mimeType = FileExtensionConverter.ToMimeType(Path.GetExtension(UploadFilePath));
				var boundary = WriteUploadFileData(memoryStream, "fileupload", UploadFilePath, mimeType, GetParameterMap());
				contentType = "multipart/form-data; boundary=" + boundary;

				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// The keys are the form field names the server reads. The form and img fields are sent
		/// empty, and the issue type is sent lower-cased.
		/// </summary>
		private Dictionary<string, string> GetParameterMap()
		{
			var parameters = new Dictionary<string, string>();

			parameters["apiversion"] = "1.0";
			parameters["application"] = ZENRANIX_5_FEEDBACK_PROJECT_ID;
			parameters["username"] = UserName;
			parameters["emailaddress"] = EmailAddress;
			parameters["issuetype"] = Type.ToLowerString();
			parameters["shortname"] = Subject;
			parameters["description"] = Details;
			parameters["browser"] = "Zenranix Business Modeler " + ModelerVersion.GetVersionText() + ModelerVersion.GetBuildText();
			parameters["form"] = "";
			parameters["img"] = "";

			return parameters;
		}

		/// <summary>
		/// Writes each form field, then the file part if a path is given, then the closing
		/// boundary, and returns the boundary for the Content-Type header. The stream it is given
		/// is closed on return.
		/// </summary>
		private static string WriteUploadFileData(Stream requestStream, string fileParameterName, string filePath, string fileContentType,
			Dictionary<string, string> formData)
		{
			// The boundary is the current tick count in hex after a run of dashes, so it changes
			// with each call.
			var boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
			var beginBoundaryBytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");

			foreach (var key in formData.Keys)
			{
				requestStream.Write(beginBoundaryBytes, 0, beginBoundaryBytes.Length);
				var formItem = string.Format("Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}", key, formData[key]);
				var formItemBytes = System.Text.Encoding.UTF8.GetBytes(formItem);
				requestStream.Write(formItemBytes, 0, formItemBytes.Length);
			}

			// An empty or null path skips the file part, so the request carries only the text
			// fields.
			if (!string.IsNullOrEmpty(filePath))
			{
				requestStream.Write(beginBoundaryBytes, 0, beginBoundaryBytes.Length);
				var fileHeader = string.Format(
					"Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: {2}\r\n\r\n",
					fileParameterName, Path.GetFileName(filePath), fileContentType);
				var fileHeaderBytes = System.Text.Encoding.UTF8.GetBytes(fileHeader);
				requestStream.Write(fileHeaderBytes, 0, fileHeaderBytes.Length);

				var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
				const int bytesRead = 4096;

				var buffer = new byte[bytesRead];
				int bytesLeft;
				while ((bytesLeft = fileStream.Read(buffer, 0, buffer.Length)) != 0)
				{
					requestStream.Write(buffer, 0, bytesLeft);
				}

				fileStream.Close();
			}

			// The trailing "--" after the boundary marks the end of the multipart body.
			var endBoundaryBytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
			requestStream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);
			requestStream.Close();

			return boundary;
		}
	}
}
