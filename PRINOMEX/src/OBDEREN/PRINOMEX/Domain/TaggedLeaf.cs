/*
 * Base for named, tagged leaves that carry a test id, a status and a tag list, and that sort by
 * full path, which here is just the name. Renaming publishes a hierarchy-changed event through a
 * publisher fetched from the StructureMap container. The connection manager is set up by visiting
 * this leaf on the first TemporaryConnection request, and later requests reuse it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using OBDEREN.PRINOMEX.Engine;
using StructureMap;

namespace OBDEREN.PRINOMEX.Domain
{
	[Serializable]
	public abstract class TaggedLeaf : Leaf, IComparable
	{
		private readonly Guid _testId = Guid.NewGuid();
		private string _name = string.Empty;
		private ConnectionStackManager _mgr;
		private bool _mgrSetup = false;
		private Status _status = Status.Inherit;
		private List<string> _tags = null;

		public TaggedLeaf() : this(Guid.NewGuid())
		{
		}

		/// <summary>
		/// The argument overwrites the Guid from the field initializer, so TestId equals the value
		/// passed in.
		/// </summary>
		public TaggedLeaf(Guid testId)
		{
			_testId = testId;
			_tags = new List<string>();
			_mgr = new ConnectionStackManager();
		}

		/// <summary>
		/// Chains through the parameterless constructor, so the tags and manager exist before the
		/// name is set. Setting the field directly publishes no event.
		/// </summary>
		protected TaggedLeaf(string name) : this()
		{
			this._name = name;
		}

		public IDisposable TemporaryConnection
		{
			get
			{
				if (!_mgrSetup)
				{
					this.AcceptVisitor(_mgr);
					_mgrSetup = true;
				}
				return new TemporaryConnection(_mgr);
			}
		}

		public Status Status
		{
			get { return _status; }
			set { _status = value; }
		}

		public Guid TestId
		{
			get { return _testId; }
		}

		public virtual string Name
		{
			get { return _name; }
			set
			{
				// Assigning the current name again publishes nothing.
				if (_name != value)
				{
					_name = value;
					ObjectFactory.GetInstance<IPmbusEventPublisher>().PublishEvent(new HierarchyChanged(ProjectHierarchy));
				}
			}
		}

		public string[] Tags
		{
			// The getter returns a copy and the setter copies its input, so outside arrays never
			// share the tag list.
			get { return _tags.ToArray(); }
			set { _tags = new List<string>(value); }
		}

		[XmlIgnore]
		public abstract IProjectHierarchy ProjectHierarchy { get; set; }

		public int CompareTo(object obj)
		{
			// Throws if obj is not a TaggedLeaf, and compares names with culture-sensitive string
			// ordering.
			var other = (TaggedLeaf)obj;
			return GetFullPath().CompareTo(other.GetFullPath());
		}

		public bool IsTaggedBy(string tag)
		{
			if (_tags.Contains(tag)) return true;
			return false;
		}

		public void RemoveTag(string tag)
		{
			_tags.Remove(tag);
		}

		public string GetFullPath()
		{
			return Name;
		}

		public void TagBy(string text)
		{
			// Duplicates are allowed, and RemoveTag removes only the first match.
			_tags.Add(text);
		}

		public void Save()
		{
		}

		public abstract void Delete();

		public Status GetStatus()
		{
			// Inherit throws here. Any other status is returned as stored.
			if (this.Status == Status.Inherit) throw new NotImplementedException();
			return this.Status;
		}
	}
}
