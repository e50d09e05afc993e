/*
 * Sends login requests to the server API. From construction on, it stores every login result the
 * server publishes in the credentials repository.
 */
using Domain.Contracts;
using Domain.Entities;
using System;
using UniRx;

namespace Domain.UseCases.AuthCases
{
  public class Login
  {
    private readonly IServerApi serverApi;

    public Login(IServerApi serverApi, ICredentialsRepository credentialsRepository)
    {
      this.serverApi = serverApi;
      serverApi.ObserveLogin.Subscribe(credentialsRepository.Set);
    }

    public void Execute(string login, string password, bool remember)
    {
      serverApi.Login(login, password, remember);
    }
  }
}
