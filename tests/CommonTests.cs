/*
 * xUnit tests of the Velnora helpers, each test building its own inputs and checking results
 * against fixed expected values. The nested Person and Resource types serve as subjects: Person
 * for change notification and member-name expressions, Resource for disposal that can fail. The
 * only test that touches the file system works under its own fresh temporary folder and deletes it
 * at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Velnora;
using Velnora.ComponentModel;
using Velnora.IO;
using Velnora.Reflection;
using Velnora.Windows.Input;
using Xunit;

public class CommonTests
{
  [Fact]
  public void ToSublistsSplitsIntoChunksAndRejectsBadArguments()
  {
    // Five items in chunks of two give [1,2], [3,4] and a shorter last chunk [5].
    var sublists = Enumerable.Range(1, 5).ToSublists(2).ToList();
    Assert.Equal(new[] { new[] { 1, 2 }, new[] { 3, 4 }, new[] { 5 } }, sublists);
    // ToList forces enumeration, so these checks pass whether the arguments are validated at call
    // time or on first enumeration.
    Assert.Throws<ArgumentNullException>(() => ((IEnumerable<int>)null).ToSublists(2).ToList());
    Assert.Throws<ArgumentException>(() => Enumerable.Range(1, 5).ToSublists(0).ToList());
  }

  [Fact]
  public void EdgeSearchesFindFirstAndLastIndexOfValue()
  {
    // In this sorted list the value 2 runs from index 1 to index 3; the left search returns the
    // start of that run and the right search returns its end.
    var sorted = new List<int> { 1, 2, 2, 2, 3 };
    Assert.Equal(1, sorted.LeftEdgeSearch(2));
    Assert.Equal(3, sorted.RightEdgeSearch(2));
    Assert.Equal(0, sorted.LeftEdgeSearch(1));
    Assert.Equal(4, sorted.RightEdgeSearch(3));
    // A value above the maximum (5) or below the minimum (0) gives -1 from either search.
    Assert.Equal(-1, sorted.LeftEdgeSearch(5));
    Assert.Equal(-1, sorted.RightEdgeSearch(0));
  }

  /// <summary>
  /// Name raises PropertyChanged through the base class, while Changed is a separate event that is
  /// fed by Raise; Age is a method, so TypeOf can be checked against a non-property member.
  /// </summary>
  class Person : NotifiableModelBase
  {
    private string _name;
    public string Name
    {
      get { return _name; }
      set { _name = value; OnPropertyChanged(); }
    }
    public event PropertyChangedEventHandler Changed;
    public void RaiseName() => Changed.Raise(() => Name);
    public int Age() => 0;
  }

  [Fact]
  public void RaiseNotifiesMemberNameWithItsOwner()
  {
    var person = new Person();
    var raised = new List<(object, string)>();
    person.Changed += (sender, e) => raised.Add((sender, e.PropertyName));
    person.RaiseName();
    // Raise takes the sender from the owner in the expression, here the person, since RaiseName's
    // lambda reads Name through this.
    Assert.Equal(new[] { ((object)person, "Name") }, raised);

    PropertyChangedEventHandler handler = (sender, e) => raised.Add((sender, e.PropertyName));
    Assert.Throws<ArgumentNullException>(() => handler.Raise<int>(null));
    Assert.Throws<ArgumentException>(() => handler.Raise(() => 1));
    // Here person is a captured local, so the lambda reaches it through a closure rather than
    // through this, and the test expects Raise to reject that form.
    Assert.Throws<ArgumentException>(() => handler.Raise(() => person.Name));
    ((PropertyChangedEventHandler)null).Raise(() => person.Name);
    // Only the notification from RaiseName was recorded.
    Assert.Single(raised);
  }

  [Fact]
  public void OnPropertyChangedNotifiesCallerName()
  {
    var person = new Person();
    string name = null;
    person.PropertyChanged += (sender, e) => name = e.PropertyName;
    // The setter calls OnPropertyChanged with no argument, yet "Name" arrives, so the caller's
    // member name is filled in.
    person.Name = "Ann";
    Assert.Equal("Name", name);
  }

  class Resource : IDisposable
  {
    public bool Disposed;
    public bool Throws;
    public void Dispose()
    {
      // Disposed is set before the throw, so the test can see that a throwing item was still
      // reached.
      Disposed = true;
      if (Throws) throw new InvalidOperationException();
    }
  }

  [Fact]
  public void DisposableListDisposesEveryItemEvenWhenOneThrows()
  {
    var items = new[] { new Resource(), new Resource { Throws = true }, new Resource() };
    // The middle item throws, but Dispose returns normally here, or the test would fail, and the
    // third item is still disposed.
    new DisposableList<Resource>(items).Dispose();
    Assert.All(items, item => Assert.True(item.Disposed));
  }

  [Fact]
  public void LifeCycleObjectRunsItsActionOnceOnDispose()
  {
    var disposed = new List<string>();
    var life = new LifeCycleObject<string>("item", disposed.Add);
    life.Dispose();
    // A second Dispose must not run the action again, so the list holds one entry.
    life.Dispose();
    Assert.Equal(new[] { "item" }, disposed);
    Assert.Throws<ArgumentNullException>(() => new LifeCycleObject<string>("item", null));
  }

  [Fact]
  public void TemporaryCleansUpStaleDirectoriesAndDeletesWhatItCreates()
  {
    var basePath = Directory.CreateTempSubdirectory().FullName;
    var stale = Temporary.GetUniqueTemporaryDirectory(basePath).CreateTemporaryDirectory();
    // Taking a new unique directory under the same base cleans up what earlier ones left there, so
    // stale, which was never disposed, is gone.
    var directory = Temporary.GetUniqueTemporaryDirectory(stale.BasePath);
    Assert.False(Directory.Exists(stale.FullName));
    Assert.True(Directory.Exists(directory.FullName));

    var file = directory.CreateTemporaryFile();
    var subdirectory = directory.CreateTemporaryDirectory();
    Assert.Equal(Path.Combine(directory.FullName, file.Name), file.FullName);
    Assert.True(File.Exists(file.FullName));
    Assert.Equal(directory.FullName, Path.GetDirectoryName(subdirectory.FullName));
    file.Dispose();
    Assert.False(File.Exists(file.FullName));
    directory.Dispose();
    Assert.False(Directory.Exists(directory.FullName));
    // Disposing one directory does not stop further unique directories from being created under
    // the same base.
    Assert.True(Directory.Exists(Temporary.GetUniqueTemporaryDirectory(stale.BasePath).FullName));
    Directory.Delete(basePath, true);
  }

  [Fact]
  public void TypeOfNamesMembersAndRejectsOtherExpressions()
  {
    Assert.Equal("Name", TypeOf<Person>.PropertyName(p => p.Name));
    Assert.Equal("RaiseName", TypeOf<Person>.MethodName(p => p.RaiseName()));
    Assert.Equal("Age", TypeOf<Person>.MethodName(p => p.Age()));
    // PropertyName accepts only a property access and MethodName only a method call; a constructor
    // call is neither.
    Assert.Throws<ArgumentException>(() => TypeOf<Person>.PropertyName(p => p.Age()));
    Assert.Throws<ArgumentException>(() => TypeOf<Person>.MethodName(p => p.Name));
    Assert.Throws<ArgumentException>(() => TypeOf<Person>.MethodName(p => new object()));
  }

  [Fact]
  public void DelegateCommandExecutesAndAsksItsDelegates()
  {
    object executed = null;
    var command = new DelegateCommand(p => executed = p, p => p is int);
    command.Execute(42);
    Assert.Equal(42, executed);
    Assert.True(command.CanExecute(1));
    Assert.False(command.CanExecute("1"));
    // Without a canExecute delegate, CanExecute answers true, even for null.
    Assert.True(new DelegateCommand(_ => { }).CanExecute(null));
  }
}
