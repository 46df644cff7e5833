/*
 * Registers the Code expression prefix, so a page property given a Code: expression has its text
 * compiled as a raw C# snippet, e.g. Code: CheckBoxView.ShowCheckImage(true).
 */
namespace UtilityWeb;

using System.Web.UI;
using System.Web.Compilation;
using System.CodeDom;


[ExpressionPrefix("Code")]
public class CodeExpressionBuilder : ExpressionBuilder {
    public override CodeExpression GetCodeExpression(BoundPropertyEntry entry, object parsedData, ExpressionBuilderContext context) {
        return new CodeSnippetExpression(entry.Expression);
    }
}
