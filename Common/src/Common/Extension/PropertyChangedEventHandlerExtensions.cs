/*
 * Raises PropertyChanged from a lambda such as () => this.Name, taking the event name from the
 * member and the sender from the object the member is read on.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
 
public static class PropertyChangedEventHandlerExtensions
{
    /// <summary>
    /// メソッドの呼び出し元型名及び指定したメンバ名のPropertyChanged変更通知を行います。
    /// </summary>
    /// <typeparam name="TResult">プロパティの型</typeparam>
    /// <param name="source">PropertyChanged変更通知を行うイベントハンドラ。</param>
    /// <param name="propertyName">プロパティのラムダ式。</param>
   public static void Raise<TResult>(this PropertyChangedEventHandler source, Expression<Func<TResult>> propertyName)
   {
       // A null handler means there are no subscribers, so nothing is raised.
       if (source == null) return;
 
       if (propertyName == null) throw new ArgumentNullException();
 
       var exp = propertyName.Body as MemberExpression;
       if (exp == null) throw new ArgumentException();
 
       // The member must be read from a constant in the expression tree, as a captured this is; a
       // static member has no target and is rejected.
       var constant = exp.Expression as ConstantExpression;
       if (constant == null) throw new ArgumentException();
 
       var sender = constant.Value;
 
       source(sender, new PropertyChangedEventArgs(exp.Member.Name));
   }
}
