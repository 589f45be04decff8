using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.CSharp;

namespace JallaRel.Example
{
    /// <summary>
    /// Plays the Windows Forms designer: Mono's DesignSurface with a form as its root, the
    /// property grid's part in running the properties' editors, and the code generator's part in
    /// serializing a component. The user at a dialog is played by an action given the open form.
    /// </summary>
    public sealed class FormsDesigner : IDisposable
    {
        readonly DesignSurface surface = new DesignSurface();

        public FormsDesigner()
            : this(typeof(Form))
        {
        }

        /// <summary>A designer whose root is of the given type (a web page: WebDesignJob.Page).</summary>
        public FormsDesigner(Type rootType)
        {
            surface.BeginLoad(rootType);
            Host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
        }

        public IDesignerHost Host { get; private set; }

        public T Add<T>(string name) where T : IComponent
        {
            return (T)Host.CreateComponent(typeof(T), name);
        }

        public IDesigner DesignerOf(IComponent component)
        {
            return Host.GetDesigner(component);
        }

        /// <summary>Runs a designer verb; whileOpen plays the user at the dialog it opens (null: none opens).</summary>
        public void RunVerb(IComponent component, string verb, Action<Form> whileOpen)
        {
            foreach (DesignerVerb each in DesignerOf(component).Verbs)
                if (each.Text == verb)
                {
                    if (whileOpen == null)
                        each.Invoke();
                    else
                        Dialogs.CloseWhenOpen(() => each.Invoke(), whileOpen);
                    return;
                }
            throw new ArgumentException("no verb " + verb);
        }

        /// <summary>
        /// Edits a property through its editor as the property grid does; whileOpen plays the user at
        /// the editor's dialog, or picks in its drop-down control. Returns the property's value after.
        /// </summary>
        public object EditProperty(IComponent component, string property, Action<Control> whileOpen)
        {
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(component)[property];
            UITypeEditor editor = (UITypeEditor)descriptor.GetEditor(typeof(UITypeEditor));
            Context context = new Context(this, component, descriptor, whileOpen);
            object value = editor.EditValue(context, context, descriptor.GetValue(component));
            if (!descriptor.IsReadOnly)
                descriptor.SetValue(component, value);
            return descriptor.GetValue(component);
        }

        /// <summary>The C# that the component's serializer writes for it.</summary>
        public string Serialize(IComponent component)
        {
            DesignerSerializationManager manager = new DesignerSerializationManager(Host);
            // The generator's serializers for components at large, which a designer loader adds
            // (Mono's provider is internal to System.Design).
            ((IDesignerSerializationManager)manager).AddSerializationProvider((IDesignerSerializationProvider)Activator.CreateInstance(
                typeof(DesignerSerializationManager).Assembly.GetType("System.ComponentModel.Design.Serialization.CodeDomSerializationProvider"), true));
            using (manager.CreateSession())
            {
                ((IDesignerSerializationManager)manager).Context.Push(new RootContext(new CodeThisReferenceExpression(), Host.RootComponent));
                CodeDomSerializer serializer = (CodeDomSerializer)manager.GetSerializer(component.GetType(), typeof(CodeDomSerializer));
                CodeStatementCollection statements = (CodeStatementCollection)serializer.Serialize(manager, component);
                StringWriter code = new StringWriter();
                CodeGeneratorOptions options = new CodeGeneratorOptions();
                using (CSharpCodeProvider provider = new CSharpCodeProvider())
                    foreach (CodeStatement statement in statements)
                        provider.GenerateCodeFromStatement(statement, code, options);
                return code.ToString();
            }
        }

        /// <summary>The text of an open message box.</summary>
        public static string MessageOf(Form box)
        {
            FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return text != null ? (string)text.GetValue(box) : box.Text;
        }

        public void Dispose()
        {
            surface.Dispose();
        }

        /// <summary>The property grid's side of an edit: the context, the services and the editor service.</summary>
        sealed class Context : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            readonly FormsDesigner designer;
            readonly Action<Control> whileOpen;

            public Context(FormsDesigner designer, IComponent instance, PropertyDescriptor property, Action<Control> whileOpen)
            {
                this.designer = designer;
                Instance = instance;
                PropertyDescriptor = property;
                this.whileOpen = whileOpen;
            }

            public IContainer Container
            {
                get { return designer.Host.Container; }
            }

            public object Instance { get; private set; }

            public PropertyDescriptor PropertyDescriptor { get; private set; }

            public object GetService(Type serviceType)
            {
                if (serviceType == typeof(IWindowsFormsEditorService))
                    return this;
                return designer.Host.GetService(serviceType);
            }

            public bool OnComponentChanging()
            {
                return true;
            }

            public void OnComponentChanged()
            {
            }

            public DialogResult ShowDialog(Form dialog)
            {
                DialogResult result = DialogResult.None;
                Dialogs.CloseWhenOpen(() => result = dialog.ShowDialog(), form => whileOpen(form));
                return result;
            }

            public void DropDownControl(Control control)
            {
                whileOpen(control);
            }

            public void CloseDropDown()
            {
            }
        }
    }
}
