// Stand-in for the maker's Common.Stateful.StatefulObject: a state machine whose events are queued and handled
// one at a time, in the order queued, by the handler added for the event's type.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Common.Stateful {
	public abstract class StatefulObject {
		public abstract class StateBase {
			public override string ToString() => GetType().Name;
		}
		public abstract class EventBase {
			public override string ToString() => GetType().Name;
		}
		public sealed class Initial : StateBase { }

		readonly Dictionary<Type, Action<EventBase>> _handlers = new();
		Task _queue = Task.CompletedTask;

		public StateBase State { get; private set; } = new Initial();
		protected virtual bool ShowEvents => false;

		protected void AddHandler<TEvent>(Action<TEvent> handler) where TEvent : EventBase {
			_handlers[typeof(TEvent)] = e => handler((TEvent)e);
		}

		protected void QueueEvent(EventBase e) {
			Trace(ShowEvents, $"@QueueEvent {e} ...");
			lock(_handlers) _queue = _queue.ContinueWith(_ => HandleEvent(e), TaskScheduler.Default);
		}

		private void HandleEvent(EventBase e) {
			Trace(ShowEvents, $"@HandleEvent {e} in {State} ...");
			try {
				if(_handlers.TryGetValue(e.GetType(), out var handler)) handler(e);
				else ReportUnhandledEvent(e);
			}
			catch(Exception ex) {
				Warning(true, $"@HandleEvent {e} failed: {ex.Message}", ex);
			}
		}

		protected void SetState(StateBase snew) {
			var sold = State;
			State = snew;
			Trace(true, $"@SetState {sold} -> {snew}");
			OnEnterState(snew);
		}

		protected virtual void OnEnterState(StateBase snew) { }

		protected void ReportUnhandledEvent(EventBase e) => Warning(true, $"event {e} was not handled in state {State}.");

		protected void Trace(bool condition, string message, params object[] data) {
			if(condition) Log.Create(LogSeverity.Information).WithHeader("[{0,-30}] {1}", this, message).WithData(data).Submit();
		}
		protected void Warning(bool condition, string message, Exception error = null) {
			if(condition) Log.Create(LogSeverity.Warning).WithHeader("[{0,-30}] {1}", this, message).WithExceptionData(error).Submit();
		}
	}
}
