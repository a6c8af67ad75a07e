using System;
using System.Linq.Expressions;

namespace Velnora.Reflection
{
    /// <summary>
    /// 型情報に関する各種ヘルパーを提供するクラスです。
    /// </summary>
    public static class TypeOf<T>
    {
        /// <summary>
        /// プロパティ名を型安全な形で取得します。<br />
        /// string propertyName = TypeOf&lt;Person&gt;.PropertyName(a => a.Name); でプロパティ名が取得可能です。<br />
        /// 用途としてはデータバインディングが挙げられます。
        /// </summary>
        /// <typeparam name="TProp"></typeparam>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static string PropertyName<TProp>(Expression<Func<T, TProp>> expression)
        { 
            // This returns the last member of a chain, so a => a.Address.City gives "City", and
            // fields pass too. A value-type property with TProp as object gets a boxing Convert
            // around it and throws.
            var member = expression.Body as MemberExpression;
            if (member == null) throw new ArgumentException("'expression' should be a member expression");

            return member.Member.Name;
        }

        /// <summary>
        /// メソッド名を型安全な形で取得します。<br />
        /// string methodName = TypeOf&lt;Person&gt;.MethodName(a => a.UpdateAge()); でメソッド名が取得可能です。
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static string MethodName(Expression<Action<T>> expression)
        {
            // This returns the outermost call, so a => a.GetX().ToString() gives "ToString". The
            // lambda is never run.
            var method = expression.Body as MethodCallExpression;
            if (method == null) throw new ArgumentException("'expression' should be a method call expression");

            return method.Method.Name;
        }

        /// <summary>
        /// メソッド名を型安全な形で取得します。<br />
        /// string methodName = TypeOf&lt;Person&gt;.MethodName(a => a.GetMemberName()); でメソッド名が取得可能です。
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static string MethodName<TMethod>(Expression<Func<T, TMethod>> expression)
        {
            // Same boxing caveat as PropertyName: a value-returning method with TMethod as object
            // throws.
            var method = expression.Body as MethodCallExpression;
            if (method == null) throw new ArgumentException("'expression' should be a method call expression");

            return method.Method.Name;
        }
       
    }
}
