/*
 * Turns ten kinds of incoming calls into .NET events. Each kind has four parts: a private
 * multicast delegate field, a public event whose add and remove accessors update that field
 * without a lock, a property that returns a callback delegate from a matching provider, and an On
 * method. The On method passes the field and its own arguments to a matching dispatcher.
 * Subscribers attach through the events, and calls reaching an On method are dropped while that
 * kind's field is null. The constructor registers the new instance with CallbackRegistry, so
 * building the object is the whole setup shown here.
 */
using System;

namespace Dorvodor.Xvds;

/// <summary>
/// Implements IXvdsCallbacks. The ten kinds share one pattern, so adding a kind means adding its
/// field, event, callback property and On method together. The fields change only through the event
/// accessors below.
/// </summary>
internal class XvdsCallbackAdapter : IXvdsCallbacks
{
	/// <summary>
	/// Combined subscribers of ConnectionStatusCallbackReceived. Null means nobody is subscribed,
	/// and OnConnectionStatusCallback then skips dispatch. Each of the nine fields below follows
	/// the same rule for its own event.
	/// </summary>
	private ConnectionStatusCallbackEventHandler connectionStatusHandler;

	private DataInputMessageCallbackEventHandler dataInputMessageHandler;

	private DatapointCallbackEventHandler datapointHandler;

	private FaultCodeCallbackEventHandler faultCodeHandler;

	private FaultInformationCallbackEventHandler faultInformationHandler;

	private GaugeMessageCallbackEventHandler gaugeMessageHandler;

	private GeneralMessageCallbackEventHandler generalMessageHandler;

	private GenericDataInputMessageCallbackEventHandler genericDataInputMessageHandler;

	private GenericMessageCallbackEventHandler genericMessageHandler;

	private PowerNotificationCalllbackEventHandler powerNotificationHandler;

	/// <summary>
	/// Backing store for the private Relay property. Nothing in this class assigns it except that
	/// property's setter.
	/// </summary>
	private XvdsCallbackRelay relay;

	/// <summary>
	/// Custom accessors replace the compiler-generated ones but keep their behaviour: subscribing
	/// and unsubscribing stay atomic without a lock.
	/// </summary>
	public event ConnectionStatusCallbackEventHandler ConnectionStatusCallbackReceived
	{
		add
		{
			// Snapshot of the current list. The loop builds a new list from this snapshot rather
			// than changing the field directly.
			ConnectionStatusCallbackEventHandler connectionStatusCallbackEventHandler = connectionStatusHandler;
			ConnectionStatusCallbackEventHandler connectionStatusCallbackEventHandler2;
			// Compare-and-swap retry loop. Suppose threads A and B both read null and each
			// combines its own handler. B's exchange stores B's handler and returns null, which
			// matches B's snapshot, so B is done. A's exchange finds B's handler instead of null
			// and returns it, so A loops. On the retry A combines B's handler with its own, so
			// neither subscription is lost.
			do
			{
				connectionStatusCallbackEventHandler2 = connectionStatusCallbackEventHandler;
				// Delegate.Combine returns value alone when the snapshot is null, and returns the
				// snapshot unchanged when value is null. Subscribing null therefore leaves the
				// field as it was.
				ConnectionStatusCallbackEventHandler connectionStatusCallbackEventHandler3 = (ConnectionStatusCallbackEventHandler)Delegate.Combine(connectionStatusCallbackEventHandler2, value);
				// Interlocked.CompareExchange writes the new list only if the field still holds
				// the snapshot, and always returns what the field held before the call. If that
				// equals the snapshot, the write happened. Otherwise the returned value becomes
				// the next snapshot.
				connectionStatusCallbackEventHandler = System.Threading.Interlocked.CompareExchange(ref connectionStatusHandler, connectionStatusCallbackEventHandler3, connectionStatusCallbackEventHandler2);
			}
			while (connectionStatusCallbackEventHandler != connectionStatusCallbackEventHandler2);
		}
		// Same retry loop as add, but it builds the new list with Delegate.Remove.
		remove
		{
			ConnectionStatusCallbackEventHandler connectionStatusCallbackEventHandler = connectionStatusHandler;
			ConnectionStatusCallbackEventHandler connectionStatusCallbackEventHandler2;
			do
			{
				connectionStatusCallbackEventHandler2 = connectionStatusCallbackEventHandler;
				// Delegate.Remove takes out the last matching occurrence of value. If value is not
				// in the list, the list comes back unchanged and the exchange still succeeds. If
				// value was the only subscriber, the result is null, so later status calls are
				// skipped.
				ConnectionStatusCallbackEventHandler connectionStatusCallbackEventHandler3 = (ConnectionStatusCallbackEventHandler)Delegate.Remove(connectionStatusCallbackEventHandler2, value);
				connectionStatusCallbackEventHandler = System.Threading.Interlocked.CompareExchange(ref connectionStatusHandler, connectionStatusCallbackEventHandler3, connectionStatusCallbackEventHandler2);
			}
			while (connectionStatusCallbackEventHandler != connectionStatusCallbackEventHandler2);
		}
	}

	/// <summary>
	/// Same lock-free combine and remove as ConnectionStatusCallbackReceived, applied to
	/// dataInputMessageHandler.
	/// </summary>
	public event DataInputMessageCallbackEventHandler DataInputMessageCallbackReceived
	{
		add
		{
			DataInputMessageCallbackEventHandler dataInputMessageCallbackEventHandler = dataInputMessageHandler;
			DataInputMessageCallbackEventHandler dataInputMessageCallbackEventHandler2;
			do
			{
				dataInputMessageCallbackEventHandler2 = dataInputMessageCallbackEventHandler;
				DataInputMessageCallbackEventHandler dataInputMessageCallbackEventHandler3 = (DataInputMessageCallbackEventHandler)Delegate.Combine(dataInputMessageCallbackEventHandler2, value);
				dataInputMessageCallbackEventHandler = System.Threading.Interlocked.CompareExchange(ref dataInputMessageHandler, dataInputMessageCallbackEventHandler3, dataInputMessageCallbackEventHandler2);
			}
			while (dataInputMessageCallbackEventHandler != dataInputMessageCallbackEventHandler2);
		}
		remove
		{
			DataInputMessageCallbackEventHandler dataInputMessageCallbackEventHandler = dataInputMessageHandler;
			DataInputMessageCallbackEventHandler dataInputMessageCallbackEventHandler2;
			do
			{
				dataInputMessageCallbackEventHandler2 = dataInputMessageCallbackEventHandler;
				DataInputMessageCallbackEventHandler dataInputMessageCallbackEventHandler3 = (DataInputMessageCallbackEventHandler)Delegate.Remove(dataInputMessageCallbackEventHandler2, value);
				dataInputMessageCallbackEventHandler = System.Threading.Interlocked.CompareExchange(ref dataInputMessageHandler, dataInputMessageCallbackEventHandler3, dataInputMessageCallbackEventHandler2);
			}
			while (dataInputMessageCallbackEventHandler != dataInputMessageCallbackEventHandler2);
		}
	}

	/// <summary>
	/// Datapoint subscriptions use the same retry loop. Subscribing one handler twice makes it run
	/// twice for each datapoint call.
	/// </summary>
	public event DatapointCallbackEventHandler DatapointCallbackReceived
	{
		add
		{
			DatapointCallbackEventHandler datapointCallbackEventHandler = datapointHandler;
			DatapointCallbackEventHandler datapointCallbackEventHandler2;
			do
			{
				datapointCallbackEventHandler2 = datapointCallbackEventHandler;
				DatapointCallbackEventHandler datapointCallbackEventHandler3 = (DatapointCallbackEventHandler)Delegate.Combine(datapointCallbackEventHandler2, value);
				datapointCallbackEventHandler = System.Threading.Interlocked.CompareExchange(ref datapointHandler, datapointCallbackEventHandler3, datapointCallbackEventHandler2);
			}
			while (datapointCallbackEventHandler != datapointCallbackEventHandler2);
		}
		remove
		{
			DatapointCallbackEventHandler datapointCallbackEventHandler = datapointHandler;
			DatapointCallbackEventHandler datapointCallbackEventHandler2;
			do
			{
				datapointCallbackEventHandler2 = datapointCallbackEventHandler;
				// If a handler was added twice, one removal drops only its last copy, so it still
				// runs once per call until it is removed again.
				DatapointCallbackEventHandler datapointCallbackEventHandler3 = (DatapointCallbackEventHandler)Delegate.Remove(datapointCallbackEventHandler2, value);
				datapointCallbackEventHandler = System.Threading.Interlocked.CompareExchange(ref datapointHandler, datapointCallbackEventHandler3, datapointCallbackEventHandler2);
			}
			while (datapointCallbackEventHandler != datapointCallbackEventHandler2);
		}
	}

	/// <summary>
	/// Fault-code subscriptions, stored in faultCodeHandler with the same compare-and-swap rules.
	/// </summary>
	public event FaultCodeCallbackEventHandler FaultCodeCallbackReceived
	{
		add
		{
			FaultCodeCallbackEventHandler faultCodeCallbackEventHandler = faultCodeHandler;
			FaultCodeCallbackEventHandler faultCodeCallbackEventHandler2;
			do
			{
				faultCodeCallbackEventHandler2 = faultCodeCallbackEventHandler;
				FaultCodeCallbackEventHandler faultCodeCallbackEventHandler3 = (FaultCodeCallbackEventHandler)Delegate.Combine(faultCodeCallbackEventHandler2, value);
				faultCodeCallbackEventHandler = System.Threading.Interlocked.CompareExchange(ref faultCodeHandler, faultCodeCallbackEventHandler3, faultCodeCallbackEventHandler2);
			}
			while (faultCodeCallbackEventHandler != faultCodeCallbackEventHandler2);
		}
		remove
		{
			FaultCodeCallbackEventHandler faultCodeCallbackEventHandler = faultCodeHandler;
			FaultCodeCallbackEventHandler faultCodeCallbackEventHandler2;
			do
			{
				faultCodeCallbackEventHandler2 = faultCodeCallbackEventHandler;
				FaultCodeCallbackEventHandler faultCodeCallbackEventHandler3 = (FaultCodeCallbackEventHandler)Delegate.Remove(faultCodeCallbackEventHandler2, value);
				faultCodeCallbackEventHandler = System.Threading.Interlocked.CompareExchange(ref faultCodeHandler, faultCodeCallbackEventHandler3, faultCodeCallbackEventHandler2);
			}
			while (faultCodeCallbackEventHandler != faultCodeCallbackEventHandler2);
		}
	}

	/// <summary>
	/// Fault-information subscriptions. Removing a handler that was never added leaves
	/// faultInformationHandler unchanged.
	/// </summary>
	public event FaultInformationCallbackEventHandler FaultInformationCallbackReceived
	{
		add
		{
			FaultInformationCallbackEventHandler faultInformationCallbackEventHandler = faultInformationHandler;
			FaultInformationCallbackEventHandler faultInformationCallbackEventHandler2;
			do
			{
				faultInformationCallbackEventHandler2 = faultInformationCallbackEventHandler;
				FaultInformationCallbackEventHandler faultInformationCallbackEventHandler3 = (FaultInformationCallbackEventHandler)Delegate.Combine(faultInformationCallbackEventHandler2, value);
				faultInformationCallbackEventHandler = System.Threading.Interlocked.CompareExchange(ref faultInformationHandler, faultInformationCallbackEventHandler3, faultInformationCallbackEventHandler2);
			}
			while (faultInformationCallbackEventHandler != faultInformationCallbackEventHandler2);
		}
		remove
		{
			FaultInformationCallbackEventHandler faultInformationCallbackEventHandler = faultInformationHandler;
			FaultInformationCallbackEventHandler faultInformationCallbackEventHandler2;
			do
			{
				faultInformationCallbackEventHandler2 = faultInformationCallbackEventHandler;
				FaultInformationCallbackEventHandler faultInformationCallbackEventHandler3 = (FaultInformationCallbackEventHandler)Delegate.Remove(faultInformationCallbackEventHandler2, value);
				faultInformationCallbackEventHandler = System.Threading.Interlocked.CompareExchange(ref faultInformationHandler, faultInformationCallbackEventHandler3, faultInformationCallbackEventHandler2);
			}
			while (faultInformationCallbackEventHandler != faultInformationCallbackEventHandler2);
		}
	}

	/// <summary>
	/// Gauge-message subscriptions, updated atomically in gaugeMessageHandler.
	/// </summary>
	public event GaugeMessageCallbackEventHandler GaugeMessageCallbackReceived
	{
		add
		{
			GaugeMessageCallbackEventHandler gaugeMessageCallbackEventHandler = gaugeMessageHandler;
			GaugeMessageCallbackEventHandler gaugeMessageCallbackEventHandler2;
			do
			{
				gaugeMessageCallbackEventHandler2 = gaugeMessageCallbackEventHandler;
				GaugeMessageCallbackEventHandler gaugeMessageCallbackEventHandler3 = (GaugeMessageCallbackEventHandler)Delegate.Combine(gaugeMessageCallbackEventHandler2, value);
				gaugeMessageCallbackEventHandler = System.Threading.Interlocked.CompareExchange(ref gaugeMessageHandler, gaugeMessageCallbackEventHandler3, gaugeMessageCallbackEventHandler2);
			}
			while (gaugeMessageCallbackEventHandler != gaugeMessageCallbackEventHandler2);
		}
		remove
		{
			GaugeMessageCallbackEventHandler gaugeMessageCallbackEventHandler = gaugeMessageHandler;
			GaugeMessageCallbackEventHandler gaugeMessageCallbackEventHandler2;
			do
			{
				gaugeMessageCallbackEventHandler2 = gaugeMessageCallbackEventHandler;
				GaugeMessageCallbackEventHandler gaugeMessageCallbackEventHandler3 = (GaugeMessageCallbackEventHandler)Delegate.Remove(gaugeMessageCallbackEventHandler2, value);
				gaugeMessageCallbackEventHandler = System.Threading.Interlocked.CompareExchange(ref gaugeMessageHandler, gaugeMessageCallbackEventHandler3, gaugeMessageCallbackEventHandler2);
			}
			while (gaugeMessageCallbackEventHandler != gaugeMessageCallbackEventHandler2);
		}
	}

	/// <summary>
	/// General-message subscriptions, stored in generalMessageHandler with the same loop.
	/// </summary>
	public event GeneralMessageCallbackEventHandler GeneralMessageCallbackReceived
	{
		add
		{
			GeneralMessageCallbackEventHandler generalMessageCallbackEventHandler = generalMessageHandler;
			GeneralMessageCallbackEventHandler generalMessageCallbackEventHandler2;
			do
			{
				generalMessageCallbackEventHandler2 = generalMessageCallbackEventHandler;
				GeneralMessageCallbackEventHandler generalMessageCallbackEventHandler3 = (GeneralMessageCallbackEventHandler)Delegate.Combine(generalMessageCallbackEventHandler2, value);
				generalMessageCallbackEventHandler = System.Threading.Interlocked.CompareExchange(ref generalMessageHandler, generalMessageCallbackEventHandler3, generalMessageCallbackEventHandler2);
			}
			while (generalMessageCallbackEventHandler != generalMessageCallbackEventHandler2);
		}
		remove
		{
			GeneralMessageCallbackEventHandler generalMessageCallbackEventHandler = generalMessageHandler;
			GeneralMessageCallbackEventHandler generalMessageCallbackEventHandler2;
			do
			{
				generalMessageCallbackEventHandler2 = generalMessageCallbackEventHandler;
				GeneralMessageCallbackEventHandler generalMessageCallbackEventHandler3 = (GeneralMessageCallbackEventHandler)Delegate.Remove(generalMessageCallbackEventHandler2, value);
				generalMessageCallbackEventHandler = System.Threading.Interlocked.CompareExchange(ref generalMessageHandler, generalMessageCallbackEventHandler3, generalMessageCallbackEventHandler2);
			}
			while (generalMessageCallbackEventHandler != generalMessageCallbackEventHandler2);
		}
	}

	/// <summary>
	/// Generic data-input subscriptions. Their handlers can write a result back to the caller
	/// through OnGenericDataInputMessageCallback.
	/// </summary>
	public event GenericDataInputMessageCallbackEventHandler GenericDataInputMessageCallbackReceived
	{
		add
		{
			GenericDataInputMessageCallbackEventHandler genericDataInputMessageCallbackEventHandler = genericDataInputMessageHandler;
			GenericDataInputMessageCallbackEventHandler genericDataInputMessageCallbackEventHandler2;
			do
			{
				genericDataInputMessageCallbackEventHandler2 = genericDataInputMessageCallbackEventHandler;
				GenericDataInputMessageCallbackEventHandler genericDataInputMessageCallbackEventHandler3 = (GenericDataInputMessageCallbackEventHandler)Delegate.Combine(genericDataInputMessageCallbackEventHandler2, value);
				genericDataInputMessageCallbackEventHandler = System.Threading.Interlocked.CompareExchange(ref genericDataInputMessageHandler, genericDataInputMessageCallbackEventHandler3, genericDataInputMessageCallbackEventHandler2);
			}
			while (genericDataInputMessageCallbackEventHandler != genericDataInputMessageCallbackEventHandler2);
		}
		remove
		{
			GenericDataInputMessageCallbackEventHandler genericDataInputMessageCallbackEventHandler = genericDataInputMessageHandler;
			GenericDataInputMessageCallbackEventHandler genericDataInputMessageCallbackEventHandler2;
			do
			{
				genericDataInputMessageCallbackEventHandler2 = genericDataInputMessageCallbackEventHandler;
				GenericDataInputMessageCallbackEventHandler genericDataInputMessageCallbackEventHandler3 = (GenericDataInputMessageCallbackEventHandler)Delegate.Remove(genericDataInputMessageCallbackEventHandler2, value);
				genericDataInputMessageCallbackEventHandler = System.Threading.Interlocked.CompareExchange(ref genericDataInputMessageHandler, genericDataInputMessageCallbackEventHandler3, genericDataInputMessageCallbackEventHandler2);
			}
			while (genericDataInputMessageCallbackEventHandler != genericDataInputMessageCallbackEventHandler2);
		}
	}

	/// <summary>
	/// Generic-message subscriptions. Their handlers can also write a result back, through
	/// OnGenericMessageCallback.
	/// </summary>
	public event GenericMessageCallbackEventHandler GenericMessageCallbackReceived
	{
		add
		{
			GenericMessageCallbackEventHandler genericMessageCallbackEventHandler = genericMessageHandler;
			GenericMessageCallbackEventHandler genericMessageCallbackEventHandler2;
			do
			{
				genericMessageCallbackEventHandler2 = genericMessageCallbackEventHandler;
				GenericMessageCallbackEventHandler genericMessageCallbackEventHandler3 = (GenericMessageCallbackEventHandler)Delegate.Combine(genericMessageCallbackEventHandler2, value);
				genericMessageCallbackEventHandler = System.Threading.Interlocked.CompareExchange(ref genericMessageHandler, genericMessageCallbackEventHandler3, genericMessageCallbackEventHandler2);
			}
			while (genericMessageCallbackEventHandler != genericMessageCallbackEventHandler2);
		}
		remove
		{
			GenericMessageCallbackEventHandler genericMessageCallbackEventHandler = genericMessageHandler;
			GenericMessageCallbackEventHandler genericMessageCallbackEventHandler2;
			do
			{
				genericMessageCallbackEventHandler2 = genericMessageCallbackEventHandler;
				GenericMessageCallbackEventHandler genericMessageCallbackEventHandler3 = (GenericMessageCallbackEventHandler)Delegate.Remove(genericMessageCallbackEventHandler2, value);
				genericMessageCallbackEventHandler = System.Threading.Interlocked.CompareExchange(ref genericMessageHandler, genericMessageCallbackEventHandler3, genericMessageCallbackEventHandler2);
			}
			while (genericMessageCallbackEventHandler != genericMessageCallbackEventHandler2);
		}
	}

	/// <summary>
	/// Power-notification subscriptions, stored in powerNotificationHandler. This is the last of
	/// the ten events built on the same pattern.
	/// </summary>
	public event PowerNotificationCalllbackEventHandler PowerNotificationCallbackReceived
	{
		add
		{
			PowerNotificationCalllbackEventHandler powerNotificationCalllbackEventHandler = powerNotificationHandler;
			PowerNotificationCalllbackEventHandler powerNotificationCalllbackEventHandler2;
			do
			{
				powerNotificationCalllbackEventHandler2 = powerNotificationCalllbackEventHandler;
				PowerNotificationCalllbackEventHandler powerNotificationCalllbackEventHandler3 = (PowerNotificationCalllbackEventHandler)Delegate.Combine(powerNotificationCalllbackEventHandler2, value);
				powerNotificationCalllbackEventHandler = System.Threading.Interlocked.CompareExchange(ref powerNotificationHandler, powerNotificationCalllbackEventHandler3, powerNotificationCalllbackEventHandler2);
			}
			while (powerNotificationCalllbackEventHandler != powerNotificationCalllbackEventHandler2);
		}
		remove
		{
			PowerNotificationCalllbackEventHandler powerNotificationCalllbackEventHandler = powerNotificationHandler;
			PowerNotificationCalllbackEventHandler powerNotificationCalllbackEventHandler2;
			do
			{
				powerNotificationCalllbackEventHandler2 = powerNotificationCalllbackEventHandler;
				PowerNotificationCalllbackEventHandler powerNotificationCalllbackEventHandler3 = (PowerNotificationCalllbackEventHandler)Delegate.Remove(powerNotificationCalllbackEventHandler2, value);
				powerNotificationCalllbackEventHandler = System.Threading.Interlocked.CompareExchange(ref powerNotificationHandler, powerNotificationCalllbackEventHandler3, powerNotificationCalllbackEventHandler2);
			}
			while (powerNotificationCalllbackEventHandler != powerNotificationCalllbackEventHandler2);
		}
	}

	/// <summary>
	/// Private wrapper around relay. Neither accessor adds any logic.
	/// </summary>
	private XvdsCallbackRelay Relay
	{
		get
		{
			return relay;
		}
		set
		{
			relay = value;
		}
	}

	/// <summary>
	/// Reads the delegate from ConnectionStatusCallbackProvider on every access instead of storing
	/// it here, so any caching is up to that provider.
	/// </summary>
	public ConnectionStatusCallback ConnectionStatusCallback => ConnectionStatusCallbackProvider.GetCallback();

	public DataInputMsgCallback DataInputMessageCallback => DataInputMessageCallbackProvider.GetCallback();

	/// <summary>
	/// The property is named DatapointCallback, but its type is DatapointWithReasonCallback, which
	/// matches the reason argument that OnDatapointCallback forwards.
	/// </summary>
	public DatapointWithReasonCallback DatapointCallback => DatapointCallbackProvider.GetCallback();

	public FaultCodeCallback FaultCodeCallback => FaultCodeCallbackProvider.GetCallback();

	public FaultInfoCallback FaultInformationCallback => FaultInfoCallbackProvider.GetCallback();

	public GaugeMsgCallback GaugeMessageCallback => GaugeMsgCallbackProvider.GetCallback();

	public GeneralMsgCallback GeneralMessageCallback => GeneralMsgCallbackProvider.GetCallback();

	public GenericDataInputMsgCallback GenericDataInputMessageCallback => GenericDataInputMsgCallbackProvider.GetCallback();

	public GenericMsgCallback GenericMessageCallback => GenericMsgCallbackProvider.GetCallback();

	/// <summary>
	/// Like the other nine callback properties, this one is computed on each read from its
	/// provider.
	/// </summary>
	public PowerNotificationCallback PowerNotificationCallback => PowerNotificationCallbackProvider.GetCallback();

	/// <summary>
	/// Forwards a connection status to ConnectionStatusDispatcher together with the current
	/// subscribers. With no subscriber, the call returns without doing anything.
	/// </summary>
	public void OnConnectionStatusCallback(int handle, short status)
	{
		if (connectionStatusHandler != null)
		{
			ConnectionStatusDispatcher.Dispatch(connectionStatusHandler, handle, status);
		}
	}

	/// <summary>
	/// All eight message fields are passed through in their received order. This adapter changes
	/// none of them.
	/// </summary>
	public void OnDataInputMessageCallback(int handle, string caption, string prompt, short inputType, string defaultText, string units, string format, int length)
	{
		if (dataInputMessageHandler != null)
		{
			DataInputMessageDispatcher.Dispatch(dataInputMessageHandler, handle, caption, prompt, inputType, defaultText, units, format, length);
		}
	}

	/// <summary>
	/// Forwards the datapoint id, reason and notification type along with the text fields. The
	/// adapter dispatches only when DatapointCallbackReceived has at least one subscriber.
	/// </summary>
	public void OnDatapointCallback(int handle, uint datapointId, uint reason, Dorvodor.Xvds.NotificationType notificationType, string name, string value, string units, string description)
	{
		if (datapointHandler != null)
		{
			DatapointDispatcher.Dispatch(datapointHandler, handle, datapointId, reason, notificationType, name, value, units, description);
		}
	}

	/// <summary>
	/// The data pointer and count are handed to FaultCodeDispatcher as received. This method itself
	/// never reads the memory behind data.
	/// </summary>
	public void OnFaultCodeCallback(int handle, int source, uint code, long timestamp, IntPtr data, uint count, int status)
	{
		if (faultCodeHandler != null)
		{
			FaultCodeDispatcher.Dispatch(faultCodeHandler, handle, source, code, timestamp, data, count, status);
		}
	}

	/// <summary>
	/// The data pointer and count are forwarded as received, and this method does not dereference
	/// the pointer.
	/// </summary>
	public void OnFaultInformationCallback(int handle, string code, string description, bool active, int count, IntPtr data)
	{
		if (faultInformationHandler != null)
		{
			FaultInfoDispatcher.Dispatch(faultInformationHandler, handle, code, description, active, count, data);
		}
	}

	/// <summary>
	/// Minimum, maximum and value go to GaugeMessageDispatcher unchecked, so any range rule between
	/// them is not enforced here.
	/// </summary>
	public void OnGaugeMessageCallback(int handle, string caption, string units, int minimum, int maximum, int value, string text, int style)
	{
		if (gaugeMessageHandler != null)
		{
			GaugeMessageDispatcher.Dispatch(gaugeMessageHandler, handle, caption, units, minimum, maximum, value, text, style);
		}
	}

	/// <summary>
	/// Buttons and timeout are forwarded as received. Their meaning is left to the dispatcher and
	/// its subscribers.
	/// </summary>
	public void OnGeneralMessageCallback(int handle, string caption, string message, short buttons, string detail, int timeout)
	{
		if (generalMessageHandler != null)
		{
			GeneralMessageDispatcher.Dispatch(generalMessageHandler, handle, caption, message, buttons, detail, timeout);
		}
	}

	/// <summary>
	/// result is passed by reference so the dispatcher can change what the caller sees. With no
	/// subscriber, result keeps whatever value the caller passed in. The buffer pointer, its size
	/// and the separator are forwarded without checks.
	/// </summary>
	public void OnGenericDataInputMessageCallback(string name, int id, int length, ref int result, IntPtr buffer, int bufferSize, char separator)
	{
		if (genericDataInputMessageHandler != null)
		{
			GenericDataInputMessageDispatcher.Dispatch(genericDataInputMessageHandler, name, id, length, ref result, buffer, bufferSize, separator);
		}
	}

	/// <summary>
	/// result is passed by reference, as in OnGenericDataInputMessageCallback. It stays as the
	/// caller set it when GenericMessageCallbackReceived has no subscriber.
	/// </summary>
	public void OnGenericMessageCallback(string message, int id, int type, ref int result)
	{
		if (genericMessageHandler != null)
		{
			GenericMessageDispatcher.Dispatch(genericMessageHandler, message, id, type, ref result);
		}
	}

	/// <summary>
	/// The device pointer, power source, battery status and level are forwarded as received.
	/// </summary>
	public void OnPowerNotificationCallback(IntPtr device, Dorvodor.Xvds.PowerSource powerSource, Dorvodor.Xvds.BatteryStatus batteryStatus, int level)
	{
		if (powerNotificationHandler != null)
		{
			PowerNotificationDispatcher.Dispatch(powerNotificationHandler, device, powerSource, batteryStatus, level);
		}
	}

	/// <summary>
	/// Registers the instance during construction. Any On call that arrives before a handler is
	/// subscribed does nothing, because every handler field starts out null.
	/// </summary>
	public XvdsCallbackAdapter()
	{
		// Registers this adapter in CallbackRegistry along with a source that
		// CallbackSourceFactory builds from this same adapter.
		CallbackRegistry.Register(this, CallbackSourceFactory.Create(this));
	}
}
