/*
 * Forwards browser console output to the server over a WebSocket on the page's own host and
 * receives change notifications on the same socket. Captured messages are buffered, and the state
 * machine keeps one batch in flight: sending flushes the buffer, and a UILogResult reply moves to
 * delay if more arrived or else to idle. Delay waits 100 ms before sending again, and entering
 * idle sends any pending session state. Start must be called to open the socket.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;

using CS2JS;

using CS2JS.Loader;

using CS2JS.DotNet;

using CS2JS.JavaScript.Browser;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace Applications.Chat
{
    class UILogForwarder
    {
        #region properties

        protected WebSocket Socket { get; private set; }

        #endregion

        #region state

        enum StateCode
        {
            connecting,
            idle,
            delay,
            sending
        }

        StateCode _state;
        StateCode State { get { return _state; } }

        List<Data.UILogMessage> _messages;
        /// <summary>
        /// _messages is null when nothing is buffered, so its null test serves as the pending flag;
        /// FlushMessages hands the list off and resets it.
        /// </summary>
        bool AreMessagesPending { get { return _messages != null; } }

        String _sessionstate;
        /// <summary>
        /// Starts true, so the first entry into idle sends a status indication even if
        /// ReportClientStatus was never called, with SessionState null.
        /// </summary>
        bool IsStatusChangePending{ get; set; }
        #endregion

        #region API

        public UILogForwarder()
        {
            _state = StateCode.connecting;
            this.IsStatusChangePending = true;

            // The hook is installed before Start, so output from before the connection opens is
            // buffered and sent on open.
            CoreLoader.InstallConsoleHook(CaptureLogMessage);
        }

        [Conditional("VERBOSE")]
        void Trace(String m)
        {
            RTE.console.info(m);
        }

        [Conditional("DEBUG")]
        void Warning(String m)
        {
            RTE.console.warn(m);
        }

        public void Start()
        {
            if (this.Socket == null)
            {
                var wsp = RTE.window.location.protocol;
                wsp = wsp == "http:" ? "ws:" : "wss:";
                var wss = wsp + "//" + RTE.window.location.host;

                this.Socket = Utility.CreateWebSocket(wss);

                this.Socket.addEventListener("open", OnOpen);
                this.Socket.addEventListener<MessageEvent>("message", OnMessage);
            }
        }

        /// <summary>
        /// Only a changed value is recorded; it is sent at once when idle, otherwise at the next
        /// transition to idle.
        /// </summary>
        public void ReportClientStatus(String sessionstate)
        {
            if (_sessionstate != sessionstate)
            {
                _sessionstate = sessionstate;
                this.IsStatusChangePending = true;

                if ( this._state == StateCode.idle )
                {
                    FlushStatusChange();
                }
            }
        }

        #region socket event handlers

        /// <summary>
        /// Side effects run only on a real transition, so setting the current state again does
        /// nothing.
        /// </summary>
        void SetState(StateCode snew)
        {
            if (_state != snew)
            {
                _state = snew;

                switch (snew)
                {
                    case StateCode.delay:
                        RTE.window.setTimeout(TriggerFlush, 100);
                        break;

                    case StateCode.sending:
                        FlushMessages();
                        break;

                    case StateCode.idle:
                        FlushStatusChange();
                        break;
                }
            }
        }

        void OnOpen()
        {
            if (this.State == StateCode.connecting)
            {
                RTE.console.log("R4490-55: [UILogForwarder] connection enabled.");

                SetState(StateCode.sending);
            }
        }

        /// <summary>
        /// A UILogResult counts only while sending, whereas notifications go to the application
        /// model in any state. An exception from parsing or dispatch ends the handler without a
        /// state change.
        /// </summary>
        void OnMessage(MessageEvent e)
        {
            try
            {
                Object response = JsonCommandSerializer.Deserialize((String)e.data);

                if (response is Data.UILogResult && this.State == StateCode.sending)
                {
                    SetState(this.AreMessagesPending ? StateCode.delay : StateCode.idle);
                }
                else if (response is Data.ChangeNotificationCollection)
                {
                    var notifications = response as Data.ChangeNotificationCollection;

                    Controls.ApplicationControl.Model.DispatchNotifications(notifications);
                }
                else
                {
                    this.Warning("U4490-05: @OnMessage [" + response + "] was not used:\n" + e.data);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        void FlushStatusChange()
        {
            if (this.IsStatusChangePending )
            {
                this.IsStatusChangePending = false;

                SendMessage(new Data.UIStatusIndication()
                {
                    SessionState = this._sessionstate
                });
            }
        }

        /// <summary>
        /// Timer callback; acts only if the state is still delay when it fires.
        /// </summary>
        void TriggerFlush()
        {
            if (State == StateCode.delay)
            {
                SetState(StateCode.sending);
            }
        }

        /// <summary>
        /// Messages captured after the handoff start a new list for the next batch.
        /// </summary>
        void FlushMessages()
        {
            var messages = new Data.UILogMessageCollection();

            messages.Messages = this._messages;

            SendMessage(messages);

            this._messages = null;
        }

        void SendMessage(Object content)
        {
            var cs = JsonCommandSerializer.Serialize(content);

            Socket.send(cs);
        }

        /// <summary>
        /// From idle, a message starts the 100 ms delay; in other states it waits in the buffer for
        /// the current batch's reply or the open.
        /// </summary>
        void CaptureLogMessage(String message, int severity)
        {
            var m = new Data.UILogMessage()
            {
                Message = message
                ,
                Severity = severity
            };

            _messages = _messages ?? new List<Data.UILogMessage>();
            _messages.Add(m);

            if ( State == StateCode.idle )
            {
                SetState(StateCode.delay);
            }
        }

        #endregion
    }
}
