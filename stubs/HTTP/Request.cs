// Stands in for the vendor HTTP library's HTTP.Request and its response (RequestState is the first commit's), on System.Net.Http.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
	public class Request
	{
		static readonly HttpClient _client = new HttpClient();

		readonly string _method;
		readonly string _url;
		readonly byte[] _body;
		readonly List<KeyValuePair<string, string>> _headers = new List<KeyValuePair<string, string>>();
		volatile RequestState _state = RequestState.Waiting;

		public Response response;
		public Exception exception;
		public LHException lh_exception;

		public Request(string method, string url)
		{
			_method = method;
			_url = url;
		}

		public Request(string method, string url, WWWForm form) : this(method, url)
		{
			_body = form != null ? form.data : null;
		}

		public RequestState state { get { return _state; } }

		// the answer or an exception has come
		public bool isDone { get { return _state == RequestState.Done; } }

		public void SetHeader(string name, string value)
		{
			_headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
			_headers.Add(new KeyValuePair<string, string>(name, value));
		}

		public void Send()
		{
			response = null;
			exception = null;
			lh_exception = null;
			_state = RequestState.Reading;
			Host.BeginPending();
			Task.Run(Run);
		}

		async Task Run()
		{
			try
			{
				using (var message = new HttpRequestMessage(new HttpMethod(_method), _url))
				{
					if (_body != null)
					{
						message.Content = new ByteArrayContent(_body);
						message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
					}
					foreach (var h in _headers) message.Headers.TryAddWithoutValidation(h.Key, h.Value);

					using (HttpResponseMessage answer = await _client.SendAsync(message))
					{
						var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
						foreach (var h in answer.Headers.Concat(answer.Content.Headers)) headers[h.Key] = string.Join(", ", h.Value);
						response = new Response((int)answer.StatusCode, await answer.Content.ReadAsStringAsync(), headers);
					}
				}
			}
			// the connection broke while the request was written (a refused or unknown host is only an exception: not reached)
			catch (HttpRequestException e) when (e.HttpRequestError == HttpRequestError.ConnectionError && !(e.InnerException is System.Net.Sockets.SocketException))
			{
				exception = e;
				lh_exception = new LHException(LHException.LHExceptionType.CAN_NOT_WRITE, e.Message, e);
			}
			catch (Exception e)
			{
				exception = e;
			}
			finally
			{
				_state = RequestState.Done;
				Host.EndPending();
			}
		}
	}

	public class Response
	{
		readonly Dictionary<string, string> _headers;

		public readonly int status;
		public readonly string Text;

		internal Response(int status, string text, Dictionary<string, string> headers)
		{
			this.status = status;
			Text = text;
			_headers = headers;
		}

		// null when the answer has no such header
		public string GetHeader(string name)
		{
			string value;
			return _headers.TryGetValue(name, out value) ? value : null;
		}
	}
}
