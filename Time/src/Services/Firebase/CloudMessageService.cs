/*
 * Exposes a MessageReceived event and raises it with a fixed update string when InvokeUpdate is
 * called.
 */
using System;
namespace Time.Services.Firebase
{
    public class CloudMessageService : ICloudMessageService
    {
        public event EventHandler<string> MessageReceived;

        public void InvokeUpdate()
        {
           MessageReceived?.Invoke(this, "CHECKIN_UPDATE");
        }
    }
}
