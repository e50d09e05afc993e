/*
 * Passes credential reads straight to the credentials repository: Observe for a stream of results,
 * Get for the current one, each holding an exception or credentials.
 */
using Domain.Contracts;
using Domain.Entities;
using System;
using UniRx;

namespace Domain.UseCases.AuthCases
{
  public class GetCredentials
  {
    private readonly ICredentialsRepository credentialsRepository;

    public GetCredentials(ICredentialsRepository credentialsRepository)
    {
      this.credentialsRepository = credentialsRepository;
    }

    public IObservable<Either<Exception, Credentials>> Observe()
      => credentialsRepository.Observe();

    public Either<Exception, Credentials> Get() => credentialsRepository.Get();
  }
}
