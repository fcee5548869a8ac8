/*
 * Contract for resolving one or all instances of a service, by Type or by type parameter.
 */
using System;
using System.Collections.Generic;

namespace Lornetro.Services
{
  public interface IServiceLocator
  {
    object GetInstance(Type serviceType);
    IEnumerable<Object> GetAllInstances(Type serviceType);

    TService GetInstance<TService>();
    IEnumerable<TService> GetAllInstances<TService>();
  }
}
