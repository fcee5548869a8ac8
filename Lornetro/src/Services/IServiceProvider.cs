/*
 * Contract for registering a service instance under a given service type.
 */
using System;

namespace Lornetro.Services
{
  public interface IServiceProvider
  {
    void RegisterType(Type serviceType, object serviceInstance);
    void RegisterType<TService>(object serviceInstance);
  }
}
