/*
 * Contracts of the network layer. The service provider is an enumerable registry of IService
 * objects keyed by Type; ServerConnector fills it and walks it to tick those services that also
 * implement IUpdateable.
 */
using System;
using System.Collections.Generic;
using Dravetro.Unity.Network.Client.SmartFoxWrapper;

namespace Dravetro.Unity.Network
{
    public interface IUpdateable
    {
        void Update();
    }

    public interface IConnectable : IDisposable
    {
        void Connect();
        void Reconnect();
    }

    public interface IConnectionHandler : IService
    {
        event Action requestReconnect;
    }

    public interface ILoginService : IService, IDisposable
    {
        event EventHandler<LoginEventArgs> onLoginEvent;
        void Login();
        void Logout();
    }

    public interface IRequestHandler<T> : IService
    {
        void SendRequest(T request);
    }

    /// <summary>
    /// Add and Remove key on the Type the caller passes, not on the service's runtime type, so a
    /// service has to be removed with the same Type it was added under.
    /// </summary>
    public interface IServiceProvider : IEnumerable<IService>
    {
        object GetService(Type serviceType);
        void Add(Type type, IService service);
        void Remove(Type type);
    }
}
