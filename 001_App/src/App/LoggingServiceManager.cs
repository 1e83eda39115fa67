/*
 * Keeps the single logging service client for the process, reached through Instance, and renews it
 * the same way the animation manager does. Connect swaps in a fresh client from
 * WcfClientsController, hooks its fault event and arms a one-shot timer whose callback calls
 * Connect again. WriteLog and SetLoggerThreshold send through whatever client is current. They
 * drop the message when there is no client or sending fails.
 */
using System;
using Common.Core;
using Common.Core.Logging;
using System.Threading;
using App;
using System.ServiceModel;

namespace App {
	public class LoggingServiceManager {
		private LoggingServiceClient client;
		private Timer reconnectTimer;
		private TimeSpan reconnectInterval = TimeSpan.FromMinutes(1);
		public LoggingServiceManager() { 
			// Created stopped; each ScheduleReconnect arms it for a single firing.
			reconnectTimer = new Timer(new TimerCallback(OnReconnectTimer), null, Timeout.Infinite, Timeout.Infinite); 
		} 
		private static readonly LoggingServiceManager instance = new LoggingServiceManager();
		public static LoggingServiceManager Instance {
			get { return instance; }
		}
		
		public void WriteLog(string source, string message, LogMessageLevel level) {
			try {
				// The field is read once into a local, so a Connect that swaps clients between the
				// check and the call can't produce a null; no lock is taken here.
				var currentClient = client; 
				if (currentClient != null) { 
					currentClient.Log(source, message, level); 
				} 
			} catch { 
			} 
		}
		
		public void SetLoggerThreshold(LogMessageLevel level) {
			try {
				var currentClient = client; 
				if (currentClient != null) { 
					currentClient.SetLoggerTreshold(level); 
				} 
			} catch { 
			} 
		}
		
		public bool IsConnected() {
			if (client != null) {
				return client.State == CommunicationState.Opened;
			}
			return false;
		}
		
		public void Connect() {
			lock (this) {
				var newClient = WcfClientsController.Instance.CreateOperationsClient();
				if (newClient != null) {
					// The previous client is closed, and its fault handler removed, as it is replaced.
					if (this.client != null) {
						try {
							this.client.InnerChannel.Faulted -= new EventHandler(OnChannelFaulted);
							this.client.Close();
						} catch { }
					}
					this.client = newClient;
					this.client.InnerChannel.Faulted += new EventHandler(OnChannelFaulted);
					// A 10 minute ReceiveTimeout gives a reconnect after 9 minutes, at 90% of the
					// interval.
					reconnectInterval = newClient.Endpoint.Binding.ReceiveTimeout;
					ScheduleReconnect();
				}
			}
		}
  		
		private void OnChannelFaulted(object sender, EventArgs e) {
			// After a fault, retry in 4.5 seconds (90% of 5); taken with Connect's lock, so a Connect
			// under way can't overwrite the fault interval.
			lock (this) {
				reconnectInterval = TimeSpan.FromSeconds(5);
				ScheduleReconnect();
			}
		}
        private void ScheduleReconnect() {
			reconnectTimer.Change(TimeSpan.FromMinutes(reconnectInterval.TotalMinutes * 0.9), Timeout.InfiniteTimeSpan);
		}
		public void Close() {
			if (reconnectTimer != null) {
				try {
					reconnectTimer.Dispose();
				} catch { }
			}
			if (client != null) {
				try {
					client.Close();
				} catch { }
			}
		} 
		private void OnReconnectTimer(object state) { 
			Connect(); 
		} 
	}
}
