/*
 * Pulls the reflected member out of a lambda expression, so a method, property or field can be
 * named in code instead of by a string. Each overload hands the lambda's body to the Expression
 * overload, which reads the node type.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Goodies.ExtensionMethods
{
    public static class ReflectionExtensions
    {
        public static MemberInfo GetMethodInfo(Expression<Action> expression)
        {
            return GetMethodInfo(expression.Body);
        }

        public static MemberInfo GetMethodInfo<T>(Expression<Action<T>> expression)
        {
            return GetMethodInfo(expression.Body);
        }

        public static MemberInfo GetMethodInfo<T, TResult>(Expression<Func<T, TResult>> expression)
        {
            return GetMethodInfo(expression.Body);
        }

        /// <summary>
        /// For example, () =&gt; Foo.Bar() has a Call body and yields Bar's MethodInfo, while x
        /// =&gt; x.Name has a MemberAccess body and yields the property or field. Any other body
        /// throws, including a member wrapped in a conversion, such as x =&gt; (object)x.Id.
        /// </summary>
        public static MemberInfo GetMethodInfo(Expression body)
        {
            switch (body.NodeType)
            {
                case ExpressionType.Call:
                    return ((MethodCallExpression) body).Method;
                case ExpressionType.MemberAccess:
                    return ((MemberExpression) body).Member;
                default:
                    throw new InvalidOperationException();
            }
        }
    }
}
