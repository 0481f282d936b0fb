// Stands in for the C#-to-JavaScript translator's design-time template tool and its [NotifyProperty] step:
// turns [ControlTemplate]/[DataTemplate]/[CssStyle] markup into Render_N methods and an InitializeComponent
// override (the pattern of TableControl.designer.cs), and implements [NotifyProperty] partial properties.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace CatChat.Generator
{
    [Generator]
    public sealed class TemplateGenerator : IIncrementalGenerator
    {
        const string D = "global::DORSANIA.", BF = "global::DORSANIA.BindingFactory.", H = "global::CS2JS.JavaScript.HTML.";
        static readonly SymbolDisplayFormat FQ = SymbolDisplayFormat.FullyQualifiedFormat;
        static readonly Regex Tok = new Regex(@"<!--.*?-->|<(/?)([\w:.-]+)((?:\s+[\w:.-]+(?:\s*=\s*(?:'[^']*'|""[^""]*""))?)*)\s*(/?)>|[^<]+", RegexOptions.Singleline),
            Att = new Regex(@"([\w:.-]+)(?:\s*=\s*(?:'([^']*)'|""([^""]*)""))?"), Ref = new Regex(@"(\{[^{}]*\})");
        static readonly string[] Void = { "input", "img", "br", "hr" };

        class Node { public string Tag; public ITypeSymbol Type; public List<KeyValuePair<string, string>> Attrs = new List<KeyValuePair<string, string>>(); public List<object> Kids = new List<object>(); }

        public void Initialize(IncrementalGeneratorInitializationContext context)
        {
            var files = context.SyntaxProvider.CreateSyntaxProvider(
                (n, _) => n is ClassDeclarationSyntax c && (c.AttributeLists.Count > 0 || c.Members.Any(m => m is PropertyDeclarationSyntax p && p.Modifiers.Any(SyntaxKind.PartialKeyword))),
                (c, _) => Emit((INamedTypeSymbol)c.SemanticModel.GetDeclaredSymbol(c.Node), c.SemanticModel.Compilation))
                .Where(f => f.Code != null).Collect();
            context.RegisterSourceOutput(files, (spc, all) => { foreach (var f in all.Distinct()) spc.AddSource(f.Name, f.Code); });
        }

        static string Lit(string s) => s == null ? "null" : SymbolDisplay.FormatLiteral(s, true);

        static (string Name, string Code) Emit(INamedTypeSymbol t, Compilation comp)
        {
            var sb = new StringBuilder();
            var res = new List<string>();
            void L(string s) => sb.Append(s).Append('\n');
            void Add(string kind, string key, ITypeSymbol dt, string value) => res.Add($"d.AddResource(new {D}ResourceIdentifier {{ Kind = {D}ResourceKind.{kind}{(key != null ? ", Key = " + Lit(key) : "")}{(dt != null ? $", DataType = typeof({dt.ToDisplayString(FQ)})" : "")} }}, {value});");

            // a binding expression for '{Path}', '{Path/Sub}', '{binding element=this,path=X}' or '{binding}'; null for a literal
            string Bind(string v)
            {
                if (v.Length < 2 || v[0] != '{' || v[v.Length - 1] != '}') return null;
                string s = v.Substring(1, v.Length - 2).Trim(), path = s, src = "ctx";
                if (s == "binding" || s.StartsWith("binding "))
                {
                    path = "";
                    foreach (var p in s.Substring(7).Split(',').Select(x => x.Split('=')).Where(p => p.Length == 2))
                        if (p[0].Trim().ToLowerInvariant() == "path") path = p[1].Trim();
                        else if (p[0].Trim().ToLowerInvariant() == "element" && p[1].Trim() == "this") src = "this";
                }
                return $"{BF}CreateBinding({src}, {Lit(path)})";
            }

            T Member<T>(ITypeSymbol type, string name, Func<T, int> rank) where T : ISymbol
            {
                for (var b = type; b != null; b = b.BaseType)
                {
                    var ms = b.GetMembers(name).OfType<T>().OrderByDescending(rank).ToList();
                    if (ms.Count > 0) return ms[0];
                }
                return default;
            }

            void Out(object o, int d, bool svg)
            {
                string p = "e" + (d - 1), e = "e" + d;
                if (o is string text)
                {
                    if (text.Trim().Length == 0) return;
                    foreach (var seg in Ref.Split(text).Where(s => s.Length > 0))
                        if (seg[0] != '{') L($"{p}.appendChild(doc.createTextNode({Lit(WebUtility.HtmlDecode(Regex.Replace(seg, @"^\s+|\s+$", " ")))}));");
                        else if (seg.Contains(".R.") && !seg.Contains("=")) L($"{D}ResourceManager.AppendResource({p}, {Lit(seg.Substring(1, seg.Length - 2).Trim())});");
                        else L($"{BF}SetContentBinding({p}, {Bind(seg)}, 0);");
                    return;
                }
                var x = (Node)o;
                if (x.Type != null)
                {
                    // a nested control: data context, attributes in source order, then Parent, which renders it
                    L($"{{ var c = new {x.Type.ToDisplayString(FQ)}(); c.DataContext = c.DataContext ?? ctx;");
                    foreach (var a in x.Attrs)
                    {
                        var b = Bind(a.Value);
                        var pt = Member<IPropertySymbol>(x.Type, a.Key, _ => 0)?.Type;
                        if (a.Key == "name") L($"RegisterElement({Lit(a.Value)}, c);");
                        else if (b != null) L($"{BF}SetBinding(c, {Lit(a.Key)}, {b});");
                        else L($"c.{a.Key} = {(pt == null || pt.SpecialType == SpecialType.System_String || pt.SpecialType == SpecialType.System_Object ? Lit(a.Value) : pt.SpecialType == SpecialType.System_Boolean ? (a.Value == "1" || a.Value.ToLowerInvariant() == "true" ? "true" : "false") : pt.TypeKind == TypeKind.Enum ? pt.ToDisplayString(FQ) + "." + a.Value : a.Value)};");
                    }
                    L($"c.Parent = {p}; }}");
                    return;
                }
                svg |= x.Tag == "svg";
                L($"{{ var {e} = doc.{(svg ? "createElementNS(\"http://www.w3.org/2000/svg\", " : "createElement(")}{Lit(x.Tag)}); {p}.appendChild({e});");
                foreach (var a in x.Attrs)
                {
                    string b = Bind(a.Value), k = a.Key.ToLowerInvariant();
                    if (k == "name") L($"RegisterElement({Lit(a.Value)}, {e});");
                    else if (k.StartsWith("on"))
                    {
                        var m = Member<IMethodSymbol>(t, a.Value, h => h.Parameters.Length);
                        L($"{e}.addEventListener{(m?.Parameters.Length == 1 ? "<" + m.Parameters[0].Type.ToDisplayString(FQ) + ">" : "")}({Lit(k.Substring(2))}, {a.Value});");
                    }
                    else if (k == "isvisible" && b != null) L($"{BF}SetElementVisibilityBinding({e}, {b});");
                    else if (k == "isenabled" && b != null) L($"{BF}SetElementEnabledBinding({e}, {b});");
                    else if (b != null) L($"{BF}SetElementAttributeBinding({e}, {Lit(a.Key)}, {b});");
                    else L($"{e}.setAttribute({Lit(a.Key)}, {Lit(k == "class" ? string.Join(" ", a.Value.Split(' ').Select(c => c == "." ? t.Name : c)) : a.Value)});");
                }
                foreach (var c in x.Kids) Out(c, d + 1, svg);
                L("}");
            }

            void Render(string name, bool data, List<object> nodes)
            {
                L(data ? $"private static void {name}(object ctx, {H}Element e0)\n{{" : $"private void {name}({H}Element e0)\n{{\nobject ctx = this.DataContext;");
                L("var doc = e0.ownerDocument;");
                foreach (var n in nodes) Out(n, 1, false);
                L("}");
            }

            // markup to a node tree; the tags that name types become nested controls
            List<object> Parse(string markup, AttributeSyntax at)
            {
                var root = new Node();
                var stack = new Stack<Node>();
                stack.Push(root);
                var model = comp.GetSemanticModel(at.SyntaxTree);
                foreach (Match m in Tok.Matches(markup))
                {
                    if (m.Value.StartsWith("<!--")) continue;
                    if (!m.Groups[2].Success) { stack.Peek().Kids.Add(m.Value); continue; }
                    var tag = m.Groups[2].Value;
                    if (m.Groups[1].Value == "/") { while (stack.Count > 1 && stack.Pop().Tag != tag) { } continue; }
                    var x = new Node { Tag = tag };
                    if (char.IsUpper(tag[0]))
                        x.Type = model.LookupNamespacesAndTypes(at.SpanStart, null, tag).OfType<ITypeSymbol>().FirstOrDefault()
                            ?? comp.GetSymbolsWithName(tag, SymbolFilter.Type).OfType<ITypeSymbol>().FirstOrDefault();
                    foreach (Match a in Att.Matches(m.Groups[3].Value))
                        x.Attrs.Add(new KeyValuePair<string, string>(a.Groups[1].Value, WebUtility.HtmlDecode(a.Groups[2].Success ? a.Groups[2].Value : a.Groups[3].Value)));
                    stack.Peek().Kids.Add(x);
                    if (m.Groups[4].Length == 0 && !Void.Contains(tag)) stack.Push(x);
                }
                return root.Kids;
            }

            var cls = t.GetAttributes().Where(a => a.AttributeClass?.ContainingNamespace?.ToDisplayString() == "DORSANIA.Attributes" && a.ConstructorArguments.Length > 0).ToList();
            if (cls.Count > 0 && !t.GetMembers("InitializeComponent").Any())
            {
                int n = 0;
                foreach (var a in cls)
                {
                    var args = a.ConstructorArguments;
                    var syn = (AttributeSyntax)a.ApplicationSyntaxReference.GetSyntax();
                    var last = args[args.Length - 1];
                    var dt = args[0].Kind == TypedConstantKind.Type ? (ITypeSymbol)args[0].Value : null;
                    var name = "Render_" + ++n;
                    switch (a.AttributeClass.Name)
                    {
                        case "ControlTemplateAttribute":
                            // (template), (key, template), (kind, template) with a ControlTags constant, (key, kind, template)
                            var kind = args.Length == 2 && comp.GetSemanticModel(syn.SyntaxTree).GetSymbolInfo(syn.ArgumentList.Arguments[0].Expression).Symbol?.ContainingType?.Name == "ControlTags";
                            Add("ControlTemplate", args.Length > 1 && !kind ? (string)args[0].Value : null, null, $"new {D}Templates.ControlTemplate({name})");
                            Render(name, false, Parse((string)last.Value, syn));
                            break;
                        case "DataTemplateAttribute":
                            Add("DataTemplate", args.Length == 3 ? (string)args[1].Value : null, dt, $"new {D}Templates.DataTemplate({name})");
                            Render(name, true, last.Kind == TypedConstantKind.Type ? new List<object> { new Node { Type = (ITypeSymbol)last.Value } } : Parse((string)last.Value, syn));
                            break;
                        case "CssStyleAttribute":
                            // a Global style has no resource; a relative one is one elementary style per declaration
                            if (args[0].Kind == TypedConstantKind.Enum && Convert.ToInt32(args[0].Value) == 1) break;
                            var strs = args.Where(x => x.Kind == TypedConstantKind.Primitive).ToList();
                            Add("Style", strs.Count == 2 ? (string)strs[0].Value : null, dt, $"{D}StyleFactory.CreateCombinedStyle()" + string.Concat(((string)last.Value).Split(';')
                                .Select(s => s.Split(new[] { ':' }, 2)).Where(s => s.Length == 2).Select(s => $".WithStyle(new {D}Styles.ElementaryStyle({Lit(s[0].Trim())}, {Lit(s[1].Trim())}))")));
                            break;
                    }
                }
                L($"protected override void InitializeComponent({D}IResourceDictionary d)\n{{\nbase.InitializeComponent(d);");
                foreach (var r in res) L(r);
                L("}");
                if (!t.GetMembers("__init").Any()) L("private void __init() { }");
            }

            // [NotifyProperty]: the implementing half stores the value and raises the change when it differs
            foreach (var p in t.GetMembers().OfType<IPropertySymbol>().Where(p => p.IsPartialDefinition && p.PartialImplementationPart == null
                && p.GetAttributes().Any(a => a.AttributeClass?.ToDisplayString() == "CS2JS.Attributes.NotifyPropertyAttribute")))
            {
                var s = (PropertyDeclarationSyntax)p.DeclaringSyntaxReferences[0].GetSyntax();
                string f = "__" + p.Name, type = p.Type.ToDisplayString(FQ);
                L($"private {type} {f};");
                L($"{string.Join(" ", s.Modifiers.Select(m => m.Text))} {type} {p.Name} {{ " + string.Concat(s.AccessorList.Accessors.Select(a => string.Join(" ", a.Modifiers.Select(m => m.Text).Concat(new[] { a.Keyword.Text })) +
                    (a.Keyword.Text == "get" ? $" => {f}; " : $" {{ if (!object.Equals({f}, value)) {{ {f} = value; TriggerPropertyChanged(nameof({p.Name})); }} }} "))) + "}");
            }
            if (sb.Length == 0) return (null, null);

            string open = "", close = "";
            for (var c = t; c != null; c = c.ContainingType)
            {
                open = $"partial {(c.IsRecord ? "record" : c.TypeKind == TypeKind.Struct ? "struct" : "class")} {c.Name}{(c.TypeParameters.Length > 0 ? "<" + string.Join(", ", c.TypeParameters.Select(x => x.Name)) + ">" : "")}\n{{\n" + open;
                close += "}\n";
            }
            if (!t.ContainingNamespace.IsGlobalNamespace)
            {
                open = $"namespace {t.ContainingNamespace.ToDisplayString()}\n{{\n" + open;
                close += "}\n";
            }
            return (new string(t.ToDisplayString().Select(ch => char.IsLetterOrDigit(ch) || ch == '.' ? ch : '_').ToArray()) + ".g.cs", "// <auto-generated/>\n" + open + sb + close);
        }
    }
}
