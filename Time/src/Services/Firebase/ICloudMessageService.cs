/*
 * Exposes an event that carries a string message, plus an InvokeUpdate method.
 */
using System;

namespace Time.Services.Firebase
{
    public interface ICloudMessageService
	{
		event EventHandler<string> MessageReceived;

		void InvokeUpdate();

	}
}
