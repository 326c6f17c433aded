namespace FenvoBex.TruNav.Common
{
	#region Using Directives

	using System;
	using System.ServiceModel;
	using System.ServiceModel.Channels;
	using System.ServiceModel.Description;
	using System.ServiceModel.Dispatcher;
	using System.Threading;

	#endregion
	/// <summary>
	/// Makes each web service call without the calling thread's SynchronizationContext. Under Mono,
	/// HttpWebRequest posts part of a request back to the context it was started on; on the
	/// WinForms UI thread, which waits for the reply, that part would only run once the call had
	/// timed out. The context is set back when a reply is in; a call that ends in a fault or an
	/// error gets no reply, so the thread has it back at its next call that does.
	/// </summary>
	public class ClientWebServiceBehavior : IEndpointBehavior, IClientMessageInspector
	{
		[ThreadStatic]
		private static SynchronizationContext _context;

		public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
		{
			clientRuntime.MessageInspectors.Add(this);
		}

		public object BeforeSendRequest(ref Message request, IClientChannel channel)
		{
			if (SynchronizationContext.Current != null)
			{
				_context = SynchronizationContext.Current;
			}
			SynchronizationContext.SetSynchronizationContext(null);
			return null;
		}

		public void AfterReceiveReply(ref Message reply, object correlationState)
		{
			SynchronizationContext.SetSynchronizationContext(_context);
		}

		public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
		{
		}

		public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
		{
		}

		public void Validate(ServiceEndpoint endpoint)
		{
		}
	}
}
