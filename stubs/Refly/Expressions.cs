// Stand-in for Refly (a CodeDom helper library, not served): the expressions XmlDutmodelGenerator
// builds, each turned into a real System.CodeDom expression.
using System.CodeDom;
using System.Linq;

namespace Refly.CodeDom
{
    public abstract class Expression
    {
        public abstract CodeExpression ToCodeDom();
    }

    public class ThisReferenceExpression : Expression
    {
        public override CodeExpression ToCodeDom() { return new CodeThisReferenceExpression(); }

        public Expression Field(FieldDeclaration field)
        {
            return new CodeDomExpression(new CodeFieldReferenceExpression(ToCodeDom(), field.Name));
        }
    }

    public class CodeDomExpression : Expression
    {
        readonly CodeExpression mExpression;
        internal CodeDomExpression(CodeExpression expression) { mExpression = expression; }
        public override CodeExpression ToCodeDom() { return mExpression; }
    }

    public static class Expr
    {
        public static ThisReferenceExpression This { get { return new ThisReferenceExpression(); } }

        public static Expression New(ITypeDeclaration type, params Expression[] args)
        {
            return new CodeDomExpression(new CodeObjectCreateExpression(type.TypeReference, args.Select(a => a.ToCodeDom()).ToArray()));
        }

        public static Expression Arg(ParameterDeclaration parameter)
        {
            return new CodeDomExpression(new CodeArgumentReferenceExpression(parameter.Name));
        }

        public static Expression Snippet(string code)
        {
            return new CodeDomExpression(new CodeSnippetExpression(code));
        }
    }
}
