/*
 * Holds the single animation service client for the process, reached through Instance, and keeps
 * replacing it on a one-shot timer. Connect asks WcfClientsController for a new client, closes the
 * old one, subscribes to the new channel's fault event and arms the timer; the timer callback
 * simply calls Connect again. The three request methods take the same lock as Connect, so calls
 * and client swaps never overlap. They return null when there is no client or the call throws.
 * Close disposes the timer and then closes the client.
 */
using System;
using Common.Core;
using Common.Animations;
using System.Net.NetworkInformation;
using System.ServiceModel;
using Common.Core.Logging;
using System.Threading;
using Common.Animations.Contract.AnimationService;

namespace App {
	public class AnimationServiceManager {
		private AnimationServiceClient client;
		private Timer reconnectTimer;
		private TimeSpan reconnectInterval = TimeSpan.FromMinutes(1);
		public AnimationServiceManager() {
			// Created stopped. ScheduleReconnect is what arms it, and with an infinite period each
			// arming fires once.
			reconnectTimer = new Timer(new TimerCallback(OnReconnectTimer), null, Timeout.Infinite, Timeout.Infinite);
		}
		private static readonly AnimationServiceManager instance = new AnimationServiceManager();
		public static AnimationServiceManager Instance {
			get { return instance; }
		}
		public byte[] GetDeviceProperties(string drive) {
			byte[] result = null;
			// Every exception is swallowed, so a null result stands for both "not connected" and
			// "call failed".
			lock (this) {
				try {
					var currentClient = client;
					if (currentClient != null) {
						result = currentClient.GetClassicDeviceProperties(drive);
					}
				} catch {
				}
			}
			return result;
		}
		
		public byte[] PrepareAnimation(byte[] firstData, byte[] secondData) {
			byte[] result = null;
			lock (this) {
				try {
					var currentClient = client;
					if (currentClient != null) {
						result = currentClient.PrepareAnimationOnPNGformatting(firstData, secondData);
					}
				} catch {
				}
			}
			return result;
		}
		
		public bool IsConnected() {
			if (client != null) {
				return client.State == CommunicationState.Opened;
			}
			return false;
		}
		
		public byte[] ReturnAnimatedElement(byte[] firstData, byte[] secondData) {
			byte[] result = null;
			lock (this) {
				try {
					var currentClient = client;
					if (currentClient != null) {
						result = currentClient.ReturnBitmapAnimatedElement(firstData, secondData);
					}
				} catch {
				}
			}
			return result;
		}
		
		public void Connect() {
			lock (this) {
				var newClient = WcfClientsController.Instance.CreateServiceClient();
				// When the factory returns null, the old client is kept and no new timer is armed.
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
					// The next swap comes at 90% of this value: a 10 minute ReceiveTimeout gives a
					// reconnect after 9 minutes.
					reconnectInterval = newClient.Endpoint.Binding.ReceiveTimeout;
					ScheduleReconnect();
				}
			}
		}
  		
		private void OnChannelFaulted(object sender, EventArgs e) {
			// Taken with Connect's lock, so a Connect under way can't overwrite the fault interval.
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
