// Stand-in for Refly (a CodeDom helper library, not served): the declaration classes that
// XmlDutmodelGenerator calls, each building a real System.CodeDom tree.
using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Refly.CodeDom
{
    public interface ITypeDeclaration
    {
        CodeTypeReference TypeReference { get; }
    }

    public class TypeTypeDeclaration : ITypeDeclaration
    {
        public TypeTypeDeclaration(Type type) { TypeReference = new CodeTypeReference(type); }
        public CodeTypeReference TypeReference { get; private set; }
    }

    public class StringTypeDeclaration : ITypeDeclaration
    {
        public StringTypeDeclaration(string name) { TypeReference = new CodeTypeReference(name); }
        public CodeTypeReference TypeReference { get; private set; }
    }

    public class NamespaceDeclaration
    {
        readonly CodeNamespace mNamespace;

        public NamespaceDeclaration(string name, NameConformer conformer)
        {
            mNamespace = new CodeNamespace(name);
            Conformer = conformer;
        }

        public NameConformer Conformer { get; private set; }
        public StringCollection Imports { get; } = new StringCollection();
        List<ClassDeclaration> mClasses = new List<ClassDeclaration>();

        public ClassDeclaration AddClass(string name)
        {
            ClassDeclaration c = new ClassDeclaration(name, Conformer);
            mClasses.Add(c);
            return c;
        }

        /// <summary>Namespace name to CodeNamespace.</summary>
        public IDictionary ToCodeDom()
        {
            mNamespace.Imports.Clear();
            mNamespace.Types.Clear();
            foreach (string i in Imports) mNamespace.Imports.Add(new CodeNamespaceImport(i));
            foreach (ClassDeclaration c in mClasses) mNamespace.Types.Add(c.ToCodeDom());
            Hashtable table = new Hashtable();
            table.Add(mNamespace.Name, mNamespace);
            return table;
        }
    }

    public class ClassDeclaration
    {
        readonly CodeTypeDeclaration mType;
        readonly List<ConstructorDeclaration> mConstructors = new List<ConstructorDeclaration>();
        readonly List<PropertyDeclaration> mProperties = new List<PropertyDeclaration>();

        internal ClassDeclaration(string name, NameConformer conformer)
        {
            mType = new CodeTypeDeclaration(name);
            mType.TypeAttributes = System.Reflection.TypeAttributes.Public;
            Conformer = conformer;
        }

        public NameConformer Conformer { get; private set; }
        public ITypeDeclaration Parent { get; set; }

        public ConstructorDeclaration AddConstructor()
        {
            ConstructorDeclaration c = new ConstructorDeclaration();
            mConstructors.Add(c);
            return c;
        }

        public FieldDeclaration AddField(ITypeDeclaration type, string name)
        {
            FieldDeclaration f = new FieldDeclaration(Conformer.ToCamel(name), type);
            mType.Members.Add(new CodeMemberField(type.TypeReference, f.Name));
            return f;
        }

        public PropertyDeclaration AddProperty(Type type, string name)
        {
            PropertyDeclaration p = new PropertyDeclaration(Conformer.ToCapitalized(name), new CodeTypeReference(type));
            mProperties.Add(p);
            return p;
        }

        /// <summary>A property that gets (and sets) the field; checkNonNull is not used by the caller.</summary>
        public PropertyDeclaration AddProperty(FieldDeclaration field, string name, bool hasGet, bool hasSet, bool checkNonNull)
        {
            PropertyDeclaration p = new PropertyDeclaration(Conformer.ToCapitalized(name), field.Type.TypeReference);
            if (hasGet) p.Get.Return(Expr.This.Field(field));
            if (hasSet) p.Set.Add(new CodeAssignStatement(Expr.This.Field(field).ToCodeDom(), new CodePropertySetValueReferenceExpression()));
            mProperties.Add(p);
            return p;
        }

        internal CodeTypeDeclaration ToCodeDom()
        {
            mType.BaseTypes.Clear();
            if (Parent != null) mType.BaseTypes.Add(Parent.TypeReference);
            foreach (ConstructorDeclaration c in mConstructors) mType.Members.Add(c.ToCodeDom());
            foreach (PropertyDeclaration p in mProperties) mType.Members.Add(p.ToCodeDom());
            mConstructors.Clear();
            mProperties.Clear();
            return mType;
        }
    }

    public class FieldDeclaration
    {
        internal FieldDeclaration(string name, ITypeDeclaration type) { Name = name; Type = type; }
        public string Name { get; private set; }
        public ITypeDeclaration Type { get; private set; }
    }

    public class ParameterDeclaration
    {
        internal ParameterDeclaration(string name, CodeTypeReference type) { Name = name; Type = type; }
        public string Name { get; private set; }
        public CodeTypeReference Type { get; private set; }
    }

    public class ParameterDeclarationCollection : List<ParameterDeclaration>
    {
        public ParameterDeclaration Add(ITypeDeclaration type, string name) { return add(type.TypeReference, name); }
        public ParameterDeclaration Add(Type type, string name) { return add(new CodeTypeReference(type), name); }
        ParameterDeclaration add(CodeTypeReference type, string name)
        {
            ParameterDeclaration p = new ParameterDeclaration(name, type);
            base.Add(p);
            return p;
        }
    }

    public class MethodSignature
    {
        public ParameterDeclarationCollection Parameters { get; } = new ParameterDeclarationCollection();
    }

    public class StatementCollection : List<CodeStatement>
    {
        public void AddAssign(Expression target, Expression value)
        {
            Add(new CodeAssignStatement(target.ToCodeDom(), value.ToCodeDom()));
        }

        public void Return(Expression value)
        {
            Add(new CodeMethodReturnStatement(value.ToCodeDom()));
        }
    }

    public class ConstructorDeclaration
    {
        public MethodSignature Signature { get; } = new MethodSignature();
        public StatementCollection Body { get; } = new StatementCollection();
        public List<Expression> BaseContructorArgs { get; } = new List<Expression>();

        internal CodeConstructor ToCodeDom()
        {
            CodeConstructor c = new CodeConstructor();
            c.Attributes = MemberAttributes.Public;
            foreach (ParameterDeclaration p in Signature.Parameters) c.Parameters.Add(new CodeParameterDeclarationExpression(p.Type, p.Name));
            foreach (Expression e in BaseContructorArgs) c.BaseConstructorArgs.Add(e.ToCodeDom());
            c.Statements.AddRange(Body.ToArray());
            return c;
        }
    }

    public class PropertyDeclaration
    {
        readonly string mName;
        readonly CodeTypeReference mType;

        internal PropertyDeclaration(string name, CodeTypeReference type) { mName = name; mType = type; }

        public StatementCollection Get { get; } = new StatementCollection();
        public StatementCollection Set { get; } = new StatementCollection();

        internal CodeMemberProperty ToCodeDom()
        {
            CodeMemberProperty p = new CodeMemberProperty();
            p.Name = mName;
            p.Type = mType;
            p.Attributes = MemberAttributes.Public | MemberAttributes.Final;
            p.HasGet = Get.Count > 0;
            p.HasSet = Set.Count > 0;
            p.GetStatements.AddRange(Get.ToArray());
            p.SetStatements.AddRange(Set.ToArray());
            return p;
        }
    }
}
