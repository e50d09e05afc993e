/*
 * Why the portfolio estates could not be got; Network holds the failed request's exception.
 */
using System;

namespace Domain.Entities
{
    public abstract class GetPortfolioEstatesProblem
    {
        public class Network : GetPortfolioEstatesProblem
        {
            public readonly Exception Cause;

            public Network(Exception cause)
            {
                Cause = cause;
            }
        }
    }
}
