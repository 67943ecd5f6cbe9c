/*
 * Builds query predicates piece by piece: True or False seed a chain, and each And or Or call
 * hands its two lambdas to Compose, which joins their bodies under the first lambda's parameter.
 */
using System;
using System.Linq.Expressions;

namespace MideFen.Library
{
    /// <summary>
    /// Builds predicates by AND/OR. The second lambda's parameter is replaced by the first's,
    /// so the result is one plain lambda that EF can translate (no Expression.Invoke).
    /// </summary>
    public static class ExpressionBuilder
    {
        public static Expression<Func<T, bool>> True<T>()
        {
            // Neutral start for And chains: True().And(p) behaves as p; False serves Or chains the
            // same way.
            return t => true;
        }

        public static Expression<Func<T, bool>> False<T>()
        {
            return t => false;
        }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> first, Expression<Func<T, bool>> second)
        {
            return Compose(first, second, Expression.AndAlso);
        }

        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> first, Expression<Func<T, bool>> second)
        {
            return Compose(first, second, Expression.OrElse);
        }

        private static Expression<Func<T, bool>> Compose<T>(Expression<Func<T, bool>> first, Expression<Func<T, bool>> second, Func<Expression, Expression, Expression> merge)
        {
            // First x => x.A > 1 and second y => y.B == 2 become x => x.A > 1 && x.B == 2.
            var secondBody = new ParameterRebinder(second.Parameters[0], first.Parameters[0]).Visit(second.Body);
            // The result reuses first's parameter list; second's parameter no longer appears
            // anywhere in it.
            return Expression.Lambda<Func<T, bool>>(merge(first.Body, secondBody), first.Parameters);
        }

        private class ParameterRebinder : ExpressionVisitor
        {
            private readonly ParameterExpression _from;
            private readonly ParameterExpression _to;

            public ParameterRebinder(ParameterExpression from, ParameterExpression to)
            {
                _from = from;
                _to = to;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                // Only that exact parameter instance is swapped; a different parameter object with
                // the same name stays.
                return node == _from ? _to : base.VisitParameter(node);
            }
        }
    }
}
