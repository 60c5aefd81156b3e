// Stand-in for the GameSparks SDK's requests (GameSparks.Api.Requests): each Send is handled by
// the in-process server (GSServer) at once, and its answer reaches the callback on a later frame.
using System;
using GameSparks.Api.Responses;
using GameSparks.Core;
using Newtonsoft.Json.Linq;

namespace GameSparks.Api.Requests
{
    public class LogEventRequest
    {
        string eventKey;
        readonly JObject attributes = new JObject();

        public LogEventRequest SetEventKey(string eventKey)
        {
            this.eventKey = eventKey;
            return this;
        }

        public LogEventRequest SetEventAttribute(string key, long value)
        {
            attributes[key] = value;
            return this;
        }

        public LogEventRequest SetEventAttribute(string key, string value)
        {
            attributes[key] = value;
            return this;
        }

        public void Send(Action<LogEventResponse> callback)
        {
            GSServer.Deliver(callback, GSServer.LogEvent(eventKey, attributes));
        }
    }

    public class DeviceAuthenticationRequest
    {
        GSRequestData scriptData;

        public DeviceAuthenticationRequest SetScriptData(GSRequestData scriptData)
        {
            this.scriptData = scriptData;
            return this;
        }

        public void Send(Action<AuthenticationResponse> callback)
        {
            GSServer.Deliver(callback, GSServer.DeviceAuthentication(scriptData));
        }
    }

    public class FacebookConnectRequest
    {
        string accessToken;
        GSRequestData scriptData;

        public FacebookConnectRequest SetAccessToken(string accessToken)
        {
            this.accessToken = accessToken;
            return this;
        }

        public FacebookConnectRequest SetDoNotLinkToCurrentPlayer(bool doNotLinkToCurrentPlayer)
        {
            return this;
        }

        public FacebookConnectRequest SetSwitchIfPossible(bool switchIfPossible)
        {
            return this;
        }

        public FacebookConnectRequest SetSyncDisplayName(bool syncDisplayName)
        {
            return this;
        }

        public FacebookConnectRequest SetScriptData(GSRequestData scriptData)
        {
            this.scriptData = scriptData;
            return this;
        }

        public void Send(Action<AuthenticationResponse> callback)
        {
            GSServer.Deliver(callback, GSServer.FacebookConnect(accessToken, scriptData));
        }
    }

    public class AccountDetailsRequest
    {
        public void Send(Action<AccountDetailsResponse> callback)
        {
            GSServer.Deliver(callback, GSServer.AccountDetails());
        }
    }

    public class PushRegistrationRequest
    {
        string deviceOS;
        string pushId;

        public PushRegistrationRequest SetDeviceOS(string deviceOS)
        {
            this.deviceOS = deviceOS;
            return this;
        }

        public PushRegistrationRequest SetPushId(string pushId)
        {
            this.pushId = pushId;
            return this;
        }

        public void Send(Action<PushRegistrationResponse> callback)
        {
            GSServer.Deliver(callback, GSServer.PushRegistration(deviceOS, pushId));
        }
    }

    public class BuyVirtualGoodsRequest
    {
        string shortCode;
        long currencyType;
        long quantity;

        public BuyVirtualGoodsRequest SetShortCode(string shortCode)
        {
            this.shortCode = shortCode;
            return this;
        }

        public BuyVirtualGoodsRequest SetCurrencyType(long currencyType)
        {
            this.currencyType = currencyType;
            return this;
        }

        public BuyVirtualGoodsRequest SetQuantity(long quantity)
        {
            this.quantity = quantity;
            return this;
        }

        public void Send(Action<BuyVirtualGoodResponse> callback)
        {
            GSServer.Deliver(callback, GSServer.BuyVirtualGoods(shortCode, currencyType, quantity));
        }
    }

    public class GooglePlayBuyGoodsRequest
    {
        string signature;
        string signedData;

        public GooglePlayBuyGoodsRequest SetSignature(string signature)
        {
            this.signature = signature;
            return this;
        }

        public GooglePlayBuyGoodsRequest SetSignedData(string signedData)
        {
            this.signedData = signedData;
            return this;
        }

        public void Send(Action<BuyVirtualGoodResponse> callback)
        {
            GSServer.Deliver(callback, GSServer.GooglePlayBuyGoods(signature, signedData));
        }
    }
}
