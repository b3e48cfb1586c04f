using System;
using System.Diagnostics;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;

namespace RemoteApp.RemoteApp_XamlTypeInfo
{
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2608")]
    internal class XamlTypeInfoProvider
    {
        private string[] _typeNameTable;
        private System.Type[] _typeTable;
        private System.Collections.Generic.List<Microsoft.UI.Xaml.Markup.IXamlMetadataProvider> _otherProviders;

        public Microsoft.UI.Xaml.Markup.IXamlType GetXamlTypeByType(System.Type type)
        {
            Microsoft.UI.Xaml.Markup.IXamlType xamlType;
            lock (_xamlTypeCacheByType)
            {
                if (_xamlTypeCacheByType.TryGetValue(type, out xamlType))
                {
                    return xamlType;
                }
                int typeIndex = LookupTypeIndexByType(type);
                if (typeIndex != -1)
                {
                    xamlType = CreateXamlType(typeIndex);
                }
                XamlUserType xamlUserType = xamlType as XamlUserType;
                if (xamlType == null || (xamlUserType != null && xamlUserType.IsReturnTypeStub && !xamlUserType.IsLocalType))
                {
                    Microsoft.UI.Xaml.Markup.IXamlType secondaryXamlType = CheckOtherMetadataProvidersForType(type);
                    if (secondaryXamlType != null && (secondaryXamlType.IsConstructible || xamlType == null))
                    {
                        xamlType = secondaryXamlType;
                    }
                }
                if (xamlType != null)
                {
                    _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                    _xamlTypeCacheByType.Add(xamlType.UnderlyingType, xamlType);
                }
            }
            return xamlType;
        }

        public Microsoft.UI.Xaml.Markup.IXamlType GetXamlTypeByName(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }
            Microsoft.UI.Xaml.Markup.IXamlType xamlType;
            lock (_xamlTypeCacheByType)
            {
                if (_xamlTypeCacheByName.TryGetValue(typeName, out xamlType))
                {
                    return xamlType;
                }
                int typeIndex = LookupTypeIndexByName(typeName);
                if (typeIndex != -1)
                {
                    xamlType = CreateXamlType(typeIndex);
                }
                XamlUserType xamlUserType = xamlType as XamlUserType;
                if (xamlType == null || (xamlUserType != null && xamlUserType.IsReturnTypeStub && !xamlUserType.IsLocalType))
                {
                    Microsoft.UI.Xaml.Markup.IXamlType secondaryXamlType = CheckOtherMetadataProvidersForName(typeName);
                    if (secondaryXamlType != null && (secondaryXamlType.IsConstructible || xamlType == null))
                    {
                        xamlType = secondaryXamlType;
                    }
                }
                if (xamlType != null)
                {
                    _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                    _xamlTypeCacheByType.Add(xamlType.UnderlyingType, xamlType);
                }
            }
            return xamlType;
        }

        public Microsoft.UI.Xaml.Markup.IXamlMember GetMemberByLongName(string longMemberName)
        {
            if (string.IsNullOrEmpty(longMemberName))
            {
                return null;
            }
            Microsoft.UI.Xaml.Markup.IXamlMember xamlMember;
            lock (_xamlMembers)
            {
                if (_xamlMembers.TryGetValue(longMemberName, out xamlMember))
                {
                    return xamlMember;
                }
                xamlMember = CreateXamlMember(longMemberName);
                if (xamlMember != null)
                {
                    _xamlMembers.Add(longMemberName, xamlMember);
                }
            }
            return xamlMember;
        }

        private void InitTypeTables()
        {
            _typeNameTable = new string[61];
            _typeTable = new System.Type[61];

            _typeNameTable[0] = "Microsoft.UI.Xaml.Controls.XamlControlsResources";
            _typeTable[0] = typeof(global::Microsoft.UI.Xaml.Controls.XamlControlsResources);

            _typeNameTable[1] = "Microsoft.UI.Xaml.ResourceDictionary";
            _typeTable[1] = typeof(global::Microsoft.UI.Xaml.ResourceDictionary);

            _typeNameTable[2] = "Object";
            _typeTable[2] = typeof(object);

            _typeNameTable[3] = "Boolean";
            _typeTable[3] = typeof(bool);

            _typeNameTable[4] = "Microsoft.UI.Xaml.Controls.InfoBar";
            _typeTable[4] = typeof(global::Microsoft.UI.Xaml.Controls.InfoBar);

            _typeNameTable[5] = "Microsoft.UI.Xaml.Controls.Control";
            _typeTable[5] = typeof(global::Microsoft.UI.Xaml.Controls.Control);

            _typeNameTable[6] = "Microsoft.UI.Xaml.Controls.InfoBarSeverity";
            _typeTable[6] = typeof(global::Microsoft.UI.Xaml.Controls.InfoBarSeverity);

            _typeNameTable[7] = "System.Enum";
            _typeTable[7] = typeof(global::System.Enum);

            _typeNameTable[8] = "System.ValueType";
            _typeTable[8] = typeof(global::System.ValueType);

            _typeNameTable[9] = "String";
            _typeTable[9] = typeof(string);

            _typeNameTable[10] = "Microsoft.UI.Xaml.Controls.Primitives.ButtonBase";
            _typeTable[10] = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase);

            _typeNameTable[11] = "System.Windows.Input.ICommand";
            _typeTable[11] = typeof(global::System.Windows.Input.ICommand);

            _typeNameTable[12] = "Microsoft.UI.Xaml.Style";
            _typeTable[12] = typeof(global::Microsoft.UI.Xaml.Style);

            _typeNameTable[13] = "Microsoft.UI.Xaml.DataTemplate";
            _typeTable[13] = typeof(global::Microsoft.UI.Xaml.DataTemplate);

            _typeNameTable[14] = "Microsoft.UI.Xaml.Controls.IconSource";
            _typeTable[14] = typeof(global::Microsoft.UI.Xaml.Controls.IconSource);

            _typeNameTable[15] = "Microsoft.UI.Xaml.Controls.InfoBarTemplateSettings";
            _typeTable[15] = typeof(global::Microsoft.UI.Xaml.Controls.InfoBarTemplateSettings);

            _typeNameTable[16] = "Microsoft.UI.Xaml.DependencyObject";
            _typeTable[16] = typeof(global::Microsoft.UI.Xaml.DependencyObject);

            _typeNameTable[17] = "RemoteApp.Views.AddressBookView";
            _typeTable[17] = typeof(global::RemoteApp.Views.AddressBookView);

            _typeNameTable[18] = "Microsoft.UI.Xaml.Controls.UserControl";
            _typeTable[18] = typeof(global::Microsoft.UI.Xaml.Controls.UserControl);

            _typeNameTable[19] = "RemoteApp.Views.ApprovalWindow";
            _typeTable[19] = typeof(global::RemoteApp.Views.ApprovalWindow);

            _typeNameTable[20] = "Microsoft.UI.Xaml.Window";
            _typeTable[20] = typeof(global::Microsoft.UI.Xaml.Window);

            _typeNameTable[21] = "Microsoft.UI.Xaml.Controls.RadioButtons";
            _typeTable[21] = typeof(global::Microsoft.UI.Xaml.Controls.RadioButtons);

            _typeNameTable[22] = "System.Collections.Generic.IList`1<Object>";
            _typeTable[22] = typeof(global::System.Collections.Generic.IList<object>);

            _typeNameTable[23] = "Int32";
            _typeTable[23] = typeof(int);

            _typeNameTable[24] = "RemoteApp.Views.ConnectPanel";
            _typeTable[24] = typeof(global::RemoteApp.Views.ConnectPanel);

            _typeNameTable[25] = "Microsoft.UI.Xaml.Controls.ProgressRing";
            _typeTable[25] = typeof(global::Microsoft.UI.Xaml.Controls.ProgressRing);

            _typeNameTable[26] = "Double";
            _typeTable[26] = typeof(global::System.Double);

            _typeNameTable[27] = "Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings";
            _typeTable[27] = typeof(global::Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings);

            _typeNameTable[28] = "RemoteApp.Views.FileManagerWindow";
            _typeTable[28] = typeof(global::RemoteApp.Views.FileManagerWindow);

            _typeNameTable[29] = "RemoteApp.Views.HostPanel";
            _typeTable[29] = typeof(global::RemoteApp.Views.HostPanel);

            _typeNameTable[30] = "Microsoft.UI.Xaml.Controls.SelectorBar";
            _typeTable[30] = typeof(global::Microsoft.UI.Xaml.Controls.SelectorBar);

            _typeNameTable[31] = "System.Collections.Generic.IList`1<Microsoft.UI.Xaml.Controls.SelectorBarItem>";
            _typeTable[31] = typeof(global::System.Collections.Generic.IList<global::Microsoft.UI.Xaml.Controls.SelectorBarItem>);

            _typeNameTable[32] = "Microsoft.UI.Xaml.Controls.SelectorBarItem";
            _typeTable[32] = typeof(global::Microsoft.UI.Xaml.Controls.SelectorBarItem);

            _typeNameTable[33] = "Microsoft.UI.Xaml.Controls.ItemContainer";
            _typeTable[33] = typeof(global::Microsoft.UI.Xaml.Controls.ItemContainer);

            _typeNameTable[34] = "Microsoft.UI.Xaml.UIElement";
            _typeTable[34] = typeof(global::Microsoft.UI.Xaml.UIElement);

            _typeNameTable[35] = "Microsoft.UI.Xaml.Controls.IconElement";
            _typeTable[35] = typeof(global::Microsoft.UI.Xaml.Controls.IconElement);

            _typeNameTable[36] = "RemoteApp.Views.HomeView";
            _typeTable[36] = typeof(global::RemoteApp.Views.HomeView);

            _typeNameTable[37] = "Microsoft.UI.Xaml.Controls.Expander";
            _typeTable[37] = typeof(global::Microsoft.UI.Xaml.Controls.Expander);

            _typeNameTable[38] = "Microsoft.UI.Xaml.Controls.ContentControl";
            _typeTable[38] = typeof(global::Microsoft.UI.Xaml.Controls.ContentControl);

            _typeNameTable[39] = "Microsoft.UI.Xaml.Controls.ExpandDirection";
            _typeTable[39] = typeof(global::Microsoft.UI.Xaml.Controls.ExpandDirection);

            _typeNameTable[40] = "Microsoft.UI.Xaml.Controls.DataTemplateSelector";
            _typeTable[40] = typeof(global::Microsoft.UI.Xaml.Controls.DataTemplateSelector);

            _typeNameTable[41] = "Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings";
            _typeTable[41] = typeof(global::Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings);

            _typeNameTable[42] = "Microsoft.UI.Xaml.Controls.TabView";
            _typeTable[42] = typeof(global::Microsoft.UI.Xaml.Controls.TabView);

            _typeNameTable[43] = "Microsoft.UI.Xaml.Controls.TabViewWidthMode";
            _typeTable[43] = typeof(global::Microsoft.UI.Xaml.Controls.TabViewWidthMode);

            _typeNameTable[44] = "Microsoft.UI.Xaml.Controls.TabViewCloseButtonOverlayMode";
            _typeTable[44] = typeof(global::Microsoft.UI.Xaml.Controls.TabViewCloseButtonOverlayMode);

            _typeNameTable[45] = "RemoteApp.Views.SessionsWindow";
            _typeTable[45] = typeof(global::RemoteApp.Views.SessionsWindow);

            _typeNameTable[46] = "Microsoft.UI.Xaml.Controls.DropDownButton";
            _typeTable[46] = typeof(global::Microsoft.UI.Xaml.Controls.DropDownButton);

            _typeNameTable[47] = "Microsoft.UI.Xaml.Controls.Button";
            _typeTable[47] = typeof(global::Microsoft.UI.Xaml.Controls.Button);

            _typeNameTable[48] = "Microsoft.UI.Xaml.Controls.ProgressBar";
            _typeTable[48] = typeof(global::Microsoft.UI.Xaml.Controls.ProgressBar);

            _typeNameTable[49] = "Microsoft.UI.Xaml.Controls.Primitives.RangeBase";
            _typeTable[49] = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.RangeBase);

            _typeNameTable[50] = "Microsoft.UI.Xaml.Controls.ProgressBarTemplateSettings";
            _typeTable[50] = typeof(global::Microsoft.UI.Xaml.Controls.ProgressBarTemplateSettings);

            _typeNameTable[51] = "RemoteApp.Views.SessionView";
            _typeTable[51] = typeof(global::RemoteApp.Views.SessionView);

            _typeNameTable[52] = "RemoteApp.Core.ViewerSession";
            _typeTable[52] = typeof(global::RemoteApp.Core.ViewerSession);

            _typeNameTable[53] = "RemoteApp.Core.ObservableBase";
            _typeTable[53] = typeof(global::RemoteApp.Core.ObservableBase);

            _typeNameTable[54] = "RemoteApp.Core.ConnectionTarget";
            _typeTable[54] = typeof(global::RemoteApp.Core.ConnectionTarget);

            _typeNameTable[55] = "System.Action";
            _typeTable[55] = typeof(global::System.Action);

            _typeNameTable[56] = "System.MulticastDelegate";
            _typeTable[56] = typeof(global::System.MulticastDelegate);

            _typeNameTable[57] = "System.Delegate";
            _typeTable[57] = typeof(global::System.Delegate);

            _typeNameTable[58] = "RemoteApp.Views.SettingsWindow";
            _typeTable[58] = typeof(global::RemoteApp.Views.SettingsWindow);

            _typeNameTable[59] = "Microsoft.UI.Xaml.Controls.TreeViewNode";
            _typeTable[59] = typeof(global::Microsoft.UI.Xaml.Controls.TreeViewNode);

            _typeNameTable[60] = "System.Collections.Generic.IList`1<Microsoft.UI.Xaml.Controls.TreeViewNode>";
            _typeTable[60] = typeof(global::System.Collections.Generic.IList<global::Microsoft.UI.Xaml.Controls.TreeViewNode>);

        }

        private int LookupTypeIndexByName(string typeName)
        {
            if (_typeNameTable == null)
            {
                InitTypeTables();
            }
            for (int i=0; i<_typeNameTable.Length; i++)
            {
                if (0 == string.CompareOrdinal( _typeNameTable[i],typeName))
                {
                    return i;
                }
            }
            return -1;
        }

        private int LookupTypeIndexByType(System.Type type)
        {
            if (_typeTable == null)
            {
                InitTypeTables();
            }
            for (int i=0; i<_typeTable.Length; i++)
            {
                if (type == _typeTable[i])
                {
                    return i;
                }
            }
            return -1;
        }
        private object Activate_0_XamlControlsResources()
        {
            return new global::Microsoft.UI.Xaml.Controls.XamlControlsResources();
        }
        private object Activate_4_InfoBar()
        {
            return new global::Microsoft.UI.Xaml.Controls.InfoBar();
        }
        private object Activate_15_InfoBarTemplateSettings()
        {
            return new global::Microsoft.UI.Xaml.Controls.InfoBarTemplateSettings();
        }
        private object Activate_17_AddressBookView()
        {
            return new global::RemoteApp.Views.AddressBookView();
        }
        private object Activate_21_RadioButtons()
        {
            return new global::Microsoft.UI.Xaml.Controls.RadioButtons();
        }
        private object Activate_24_ConnectPanel()
        {
            return new global::RemoteApp.Views.ConnectPanel();
        }
        private object Activate_25_ProgressRing()
        {
            return new global::Microsoft.UI.Xaml.Controls.ProgressRing();
        }
        private object Activate_29_HostPanel()
        {
            return new global::RemoteApp.Views.HostPanel();
        }
        private object Activate_30_SelectorBar()
        {
            return new global::Microsoft.UI.Xaml.Controls.SelectorBar();
        }
        private object Activate_32_SelectorBarItem()
        {
            return new global::Microsoft.UI.Xaml.Controls.SelectorBarItem();
        }
        private object Activate_33_ItemContainer()
        {
            return new global::Microsoft.UI.Xaml.Controls.ItemContainer();
        }
        private object Activate_36_HomeView()
        {
            return new global::RemoteApp.Views.HomeView();
        }
        private object Activate_37_Expander()
        {
            return new global::Microsoft.UI.Xaml.Controls.Expander();
        }
        private object Activate_42_TabView()
        {
            return new global::Microsoft.UI.Xaml.Controls.TabView();
        }
        private object Activate_45_SessionsWindow()
        {
            return new global::RemoteApp.Views.SessionsWindow();
        }
        private object Activate_46_DropDownButton()
        {
            return new global::Microsoft.UI.Xaml.Controls.DropDownButton();
        }
        private object Activate_48_ProgressBar()
        {
            return new global::Microsoft.UI.Xaml.Controls.ProgressBar();
        }
        private object Activate_54_ConnectionTarget()
        {
            return new global::RemoteApp.Core.ConnectionTarget();
        }
        private object Activate_58_SettingsWindow()
        {
            return new global::RemoteApp.Views.SettingsWindow();
        }
        private object Activate_59_TreeViewNode()
        {
            return new global::Microsoft.UI.Xaml.Controls.TreeViewNode();
        }
        private void StaticInitializer_0_XamlControlsResources()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.XamlControlsResources).TypeHandle);
        }
        private void StaticInitializer_4_InfoBar()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.InfoBar).TypeHandle);
        }
        private void StaticInitializer_6_InfoBarSeverity()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.InfoBarSeverity).TypeHandle);
        }
        private void StaticInitializer_7_Enum()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Enum).TypeHandle);
        }
        private void StaticInitializer_8_ValueType()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.ValueType).TypeHandle);
        }
        private void StaticInitializer_11_ICommand()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Windows.Input.ICommand).TypeHandle);
        }
        private void StaticInitializer_15_InfoBarTemplateSettings()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.InfoBarTemplateSettings).TypeHandle);
        }
        private void StaticInitializer_17_AddressBookView()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RemoteApp.Views.AddressBookView).TypeHandle);
        }
        private void StaticInitializer_19_ApprovalWindow()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RemoteApp.Views.ApprovalWindow).TypeHandle);
        }
        private void StaticInitializer_21_RadioButtons()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.RadioButtons).TypeHandle);
        }
        private void StaticInitializer_22_IList()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IList<object>).TypeHandle);
        }
        private void StaticInitializer_24_ConnectPanel()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RemoteApp.Views.ConnectPanel).TypeHandle);
        }
        private void StaticInitializer_25_ProgressRing()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ProgressRing).TypeHandle);
        }
        private void StaticInitializer_27_ProgressRingTemplateSettings()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings).TypeHandle);
        }
        private void StaticInitializer_28_FileManagerWindow()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RemoteApp.Views.FileManagerWindow).TypeHandle);
        }
        private void StaticInitializer_29_HostPanel()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RemoteApp.Views.HostPanel).TypeHandle);
        }
        private void StaticInitializer_30_SelectorBar()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.SelectorBar).TypeHandle);
        }
        private void StaticInitializer_31_IList()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IList<global::Microsoft.UI.Xaml.Controls.SelectorBarItem>).TypeHandle);
        }
        private void StaticInitializer_32_SelectorBarItem()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.SelectorBarItem).TypeHandle);
        }
        private void StaticInitializer_33_ItemContainer()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ItemContainer).TypeHandle);
        }
        private void StaticInitializer_36_HomeView()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RemoteApp.Views.HomeView).TypeHandle);
        }
        private void StaticInitializer_37_Expander()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.Expander).TypeHandle);
        }
        private void StaticInitializer_39_ExpandDirection()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ExpandDirection).TypeHandle);
        }
        private void StaticInitializer_41_ExpanderTemplateSettings()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings).TypeHandle);
        }
        private void StaticInitializer_42_TabView()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.TabView).TypeHandle);
        }
        private void StaticInitializer_43_TabViewWidthMode()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.TabViewWidthMode).TypeHandle);
        }
        private void StaticInitializer_44_TabViewCloseButtonOverlayMode()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.TabViewCloseButtonOverlayMode).TypeHandle);
        }
        private void StaticInitializer_45_SessionsWindow()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RemoteApp.Views.SessionsWindow).TypeHandle);
        }
        private void StaticInitializer_46_DropDownButton()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.DropDownButton).TypeHandle);
        }
        private void StaticInitializer_48_ProgressBar()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ProgressBar).TypeHandle);
        }
        private void StaticInitializer_50_ProgressBarTemplateSettings()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.ProgressBarTemplateSettings).TypeHandle);
        }
        private void StaticInitializer_51_SessionView()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RemoteApp.Views.SessionView).TypeHandle);
        }
        private void StaticInitializer_52_ViewerSession()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RemoteApp.Core.ViewerSession).TypeHandle);
        }
        private void StaticInitializer_53_ObservableBase()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RemoteApp.Core.ObservableBase).TypeHandle);
        }
        private void StaticInitializer_54_ConnectionTarget()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RemoteApp.Core.ConnectionTarget).TypeHandle);
        }
        private void StaticInitializer_55_Action()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Action).TypeHandle);
        }
        private void StaticInitializer_56_MulticastDelegate()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.MulticastDelegate).TypeHandle);
        }
        private void StaticInitializer_57_Delegate()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Delegate).TypeHandle);
        }
        private void StaticInitializer_58_SettingsWindow()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::RemoteApp.Views.SettingsWindow).TypeHandle);
        }
        private void StaticInitializer_59_TreeViewNode()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::Microsoft.UI.Xaml.Controls.TreeViewNode).TypeHandle);
        }
        private void StaticInitializer_60_IList()
        {
            global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::System.Collections.Generic.IList<global::Microsoft.UI.Xaml.Controls.TreeViewNode>).TypeHandle);
        }
        private void MapAdd_0_XamlControlsResources(object instance, object key, object item)
        {
            var inst = (global::System.Collections.Generic.IDictionary<object, object>)(instance);
            global::System.Object arg0 = key;
            global::System.Object arg1 = item;
            inst.Add(arg0, arg1);
        }
        private void VectorAdd_22_IList(object instance, object item)
        {
            var inst = (global::System.Collections.Generic.ICollection<object>)(instance);
            global::System.Object arg0 = item;
            inst.Add(arg0);
        }
        private void VectorAdd_31_IList(object instance, object item)
        {
            var inst = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Controls.SelectorBarItem>)(instance);
            global::Microsoft.UI.Xaml.Controls.SelectorBarItem arg0 = (global::Microsoft.UI.Xaml.Controls.SelectorBarItem)item;
            inst.Add(arg0);
        }
        private void VectorAdd_60_IList(object instance, object item)
        {
            var inst = (global::System.Collections.Generic.ICollection<global::Microsoft.UI.Xaml.Controls.TreeViewNode>)(instance);
            global::Microsoft.UI.Xaml.Controls.TreeViewNode arg0 = (global::Microsoft.UI.Xaml.Controls.TreeViewNode)item;
            inst.Add(arg0);
        }

        private Microsoft.UI.Xaml.Markup.IXamlType CreateXamlType(int typeIndex)
        {
            XamlSystemBaseType xamlType=null;
            string typeName = _typeNameTable[typeIndex];
            Type type = _typeTable[typeIndex];

            switch (typeIndex)
            {
            case 0:  // Microsoft.UI.Xaml.Controls.XamlControlsResources
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.ResourceDictionary"));
                    userType.Activator = Activate_0_XamlControlsResources;
                    userType.StaticInitializer = StaticInitializer_0_XamlControlsResources;
                    userType.DictionaryAdd = MapAdd_0_XamlControlsResources;
                    userType.AddMemberName("UseCompactResources");
                    xamlType = userType;
                }
                break;

            case 1:  // Microsoft.UI.Xaml.ResourceDictionary
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 2:  // Object
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 3:  // Boolean
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 4:  // Microsoft.UI.Xaml.Controls.InfoBar
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_4_InfoBar;
                    userType.StaticInitializer = StaticInitializer_4_InfoBar;
                    userType.SetContentPropertyName("Microsoft.UI.Xaml.Controls.InfoBar.Content");
                    userType.AddMemberName("Content");
                    userType.AddMemberName("IsOpen");
                    userType.AddMemberName("IsClosable");
                    userType.AddMemberName("Severity");
                    userType.AddMemberName("Title");
                    userType.AddMemberName("Message");
                    userType.AddMemberName("ActionButton");
                    userType.AddMemberName("CloseButtonCommand");
                    userType.AddMemberName("CloseButtonCommandParameter");
                    userType.AddMemberName("CloseButtonStyle");
                    userType.AddMemberName("ContentTemplate");
                    userType.AddMemberName("IconSource");
                    userType.AddMemberName("IsIconVisible");
                    userType.AddMemberName("TemplateSettings");
                    xamlType = userType;
                }
                break;

            case 5:  // Microsoft.UI.Xaml.Controls.Control
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 6:  // Microsoft.UI.Xaml.Controls.InfoBarSeverity
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_6_InfoBarSeverity;
                    userType.AddEnumValue("Informational", global::Microsoft.UI.Xaml.Controls.InfoBarSeverity.Informational);
                    userType.AddEnumValue("Success", global::Microsoft.UI.Xaml.Controls.InfoBarSeverity.Success);
                    userType.AddEnumValue("Warning", global::Microsoft.UI.Xaml.Controls.InfoBarSeverity.Warning);
                    userType.AddEnumValue("Error", global::Microsoft.UI.Xaml.Controls.InfoBarSeverity.Error);
                    xamlType = userType;
                }
                break;

            case 7:  // System.Enum
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_7_Enum;
                break;

            case 8:  // System.ValueType
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_8_ValueType;
                break;

            case 9:  // String
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 10:  // Microsoft.UI.Xaml.Controls.Primitives.ButtonBase
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 11:  // System.Windows.Input.ICommand
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_11_ICommand;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;

            case 12:  // Microsoft.UI.Xaml.Style
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 13:  // Microsoft.UI.Xaml.DataTemplate
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 14:  // Microsoft.UI.Xaml.Controls.IconSource
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 15:  // Microsoft.UI.Xaml.Controls.InfoBarTemplateSettings
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    userType.StaticInitializer = StaticInitializer_15_InfoBarTemplateSettings;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;

            case 16:  // Microsoft.UI.Xaml.DependencyObject
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 17:  // RemoteApp.Views.AddressBookView
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.Activator = Activate_17_AddressBookView;
                    userType.StaticInitializer = StaticInitializer_17_AddressBookView;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;

            case 18:  // Microsoft.UI.Xaml.Controls.UserControl
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 19:  // RemoteApp.Views.ApprovalWindow
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Window"));
                    userType.StaticInitializer = StaticInitializer_19_ApprovalWindow;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;

            case 20:  // Microsoft.UI.Xaml.Window
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 21:  // Microsoft.UI.Xaml.Controls.RadioButtons
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_21_RadioButtons;
                    userType.StaticInitializer = StaticInitializer_21_RadioButtons;
                    userType.SetContentPropertyName("Microsoft.UI.Xaml.Controls.RadioButtons.Items");
                    userType.AddMemberName("Items");
                    userType.AddMemberName("SelectedIndex");
                    userType.AddMemberName("MaxColumns");
                    userType.AddMemberName("Header");
                    userType.AddMemberName("HeaderTemplate");
                    userType.AddMemberName("ItemTemplate");
                    userType.AddMemberName("ItemsSource");
                    userType.AddMemberName("SelectedItem");
                    xamlType = userType;
                }
                break;

            case 22:  // System.Collections.Generic.IList`1<Object>
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_22_IList;
                    userType.CollectionAdd = VectorAdd_22_IList;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;

            case 23:  // Int32
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 24:  // RemoteApp.Views.ConnectPanel
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.Activator = Activate_24_ConnectPanel;
                    userType.StaticInitializer = StaticInitializer_24_ConnectPanel;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;

            case 25:  // Microsoft.UI.Xaml.Controls.ProgressRing
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_25_ProgressRing;
                    userType.StaticInitializer = StaticInitializer_25_ProgressRing;
                    userType.AddMemberName("IsActive");
                    userType.AddMemberName("IsIndeterminate");
                    userType.AddMemberName("Maximum");
                    userType.AddMemberName("Minimum");
                    userType.AddMemberName("TemplateSettings");
                    userType.AddMemberName("Value");
                    xamlType = userType;
                }
                break;

            case 26:  // Double
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 27:  // Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    userType.StaticInitializer = StaticInitializer_27_ProgressRingTemplateSettings;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;

            case 28:  // RemoteApp.Views.FileManagerWindow
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Window"));
                    userType.StaticInitializer = StaticInitializer_28_FileManagerWindow;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;

            case 29:  // RemoteApp.Views.HostPanel
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.Activator = Activate_29_HostPanel;
                    userType.StaticInitializer = StaticInitializer_29_HostPanel;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;

            case 30:  // Microsoft.UI.Xaml.Controls.SelectorBar
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_30_SelectorBar;
                    userType.StaticInitializer = StaticInitializer_30_SelectorBar;
                    userType.SetContentPropertyName("Microsoft.UI.Xaml.Controls.SelectorBar.Items");
                    userType.AddMemberName("Items");
                    userType.AddMemberName("SelectedItem");
                    xamlType = userType;
                }
                break;

            case 31:  // System.Collections.Generic.IList`1<Microsoft.UI.Xaml.Controls.SelectorBarItem>
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_31_IList;
                    userType.CollectionAdd = VectorAdd_31_IList;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;

            case 32:  // Microsoft.UI.Xaml.Controls.SelectorBarItem
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ItemContainer"));
                    userType.Activator = Activate_32_SelectorBarItem;
                    userType.StaticInitializer = StaticInitializer_32_SelectorBarItem;
                    userType.SetContentPropertyName("Microsoft.UI.Xaml.Controls.ItemContainer.Child");
                    userType.AddMemberName("Text");
                    userType.AddMemberName("Icon");
                    xamlType = userType;
                }
                break;

            case 33:  // Microsoft.UI.Xaml.Controls.ItemContainer
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_33_ItemContainer;
                    userType.StaticInitializer = StaticInitializer_33_ItemContainer;
                    userType.SetContentPropertyName("Microsoft.UI.Xaml.Controls.ItemContainer.Child");
                    userType.AddMemberName("Child");
                    userType.AddMemberName("IsSelected");
                    xamlType = userType;
                }
                break;

            case 34:  // Microsoft.UI.Xaml.UIElement
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 35:  // Microsoft.UI.Xaml.Controls.IconElement
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 36:  // RemoteApp.Views.HomeView
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.Activator = Activate_36_HomeView;
                    userType.StaticInitializer = StaticInitializer_36_HomeView;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;

            case 37:  // Microsoft.UI.Xaml.Controls.Expander
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentControl"));
                    userType.Activator = Activate_37_Expander;
                    userType.StaticInitializer = StaticInitializer_37_Expander;
                    userType.AddMemberName("Header");
                    userType.AddMemberName("ExpandDirection");
                    userType.AddMemberName("HeaderTemplate");
                    userType.AddMemberName("HeaderTemplateSelector");
                    userType.AddMemberName("IsExpanded");
                    userType.AddMemberName("TemplateSettings");
                    xamlType = userType;
                }
                break;

            case 38:  // Microsoft.UI.Xaml.Controls.ContentControl
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 39:  // Microsoft.UI.Xaml.Controls.ExpandDirection
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_39_ExpandDirection;
                    userType.AddEnumValue("Down", global::Microsoft.UI.Xaml.Controls.ExpandDirection.Down);
                    userType.AddEnumValue("Up", global::Microsoft.UI.Xaml.Controls.ExpandDirection.Up);
                    xamlType = userType;
                }
                break;

            case 40:  // Microsoft.UI.Xaml.Controls.DataTemplateSelector
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 41:  // Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    userType.StaticInitializer = StaticInitializer_41_ExpanderTemplateSettings;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;

            case 42:  // Microsoft.UI.Xaml.Controls.TabView
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    userType.Activator = Activate_42_TabView;
                    userType.StaticInitializer = StaticInitializer_42_TabView;
                    userType.SetContentPropertyName("Microsoft.UI.Xaml.Controls.TabView.TabItems");
                    userType.AddMemberName("TabItems");
                    userType.AddMemberName("IsAddTabButtonVisible");
                    userType.AddMemberName("TabWidthMode");
                    userType.AddMemberName("CanReorderTabs");
                    userType.AddMemberName("CanDragTabs");
                    userType.AddMemberName("CanTearOutTabs");
                    userType.AddMemberName("AddTabButtonCommand");
                    userType.AddMemberName("AddTabButtonCommandParameter");
                    userType.AddMemberName("AllowDropTabs");
                    userType.AddMemberName("CloseButtonOverlayMode");
                    userType.AddMemberName("SelectedIndex");
                    userType.AddMemberName("SelectedItem");
                    userType.AddMemberName("TabItemTemplate");
                    userType.AddMemberName("TabItemTemplateSelector");
                    userType.AddMemberName("TabItemsSource");
                    userType.AddMemberName("TabStripFooter");
                    userType.AddMemberName("TabStripFooterTemplate");
                    userType.AddMemberName("TabStripHeader");
                    userType.AddMemberName("TabStripHeaderTemplate");
                    xamlType = userType;
                }
                break;

            case 43:  // Microsoft.UI.Xaml.Controls.TabViewWidthMode
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_43_TabViewWidthMode;
                    userType.AddEnumValue("Equal", global::Microsoft.UI.Xaml.Controls.TabViewWidthMode.Equal);
                    userType.AddEnumValue("SizeToContent", global::Microsoft.UI.Xaml.Controls.TabViewWidthMode.SizeToContent);
                    userType.AddEnumValue("Compact", global::Microsoft.UI.Xaml.Controls.TabViewWidthMode.Compact);
                    xamlType = userType;
                }
                break;

            case 44:  // Microsoft.UI.Xaml.Controls.TabViewCloseButtonOverlayMode
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
                    userType.StaticInitializer = StaticInitializer_44_TabViewCloseButtonOverlayMode;
                    userType.AddEnumValue("Auto", global::Microsoft.UI.Xaml.Controls.TabViewCloseButtonOverlayMode.Auto);
                    userType.AddEnumValue("OnPointerOver", global::Microsoft.UI.Xaml.Controls.TabViewCloseButtonOverlayMode.OnPointerOver);
                    userType.AddEnumValue("Always", global::Microsoft.UI.Xaml.Controls.TabViewCloseButtonOverlayMode.Always);
                    xamlType = userType;
                }
                break;

            case 45:  // RemoteApp.Views.SessionsWindow
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Window"));
                    userType.Activator = Activate_45_SessionsWindow;
                    userType.StaticInitializer = StaticInitializer_45_SessionsWindow;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;

            case 46:  // Microsoft.UI.Xaml.Controls.DropDownButton
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Button"));
                    userType.Activator = Activate_46_DropDownButton;
                    userType.StaticInitializer = StaticInitializer_46_DropDownButton;
                    xamlType = userType;
                }
                break;

            case 47:  // Microsoft.UI.Xaml.Controls.Button
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 48:  // Microsoft.UI.Xaml.Controls.ProgressBar
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Primitives.RangeBase"));
                    userType.Activator = Activate_48_ProgressBar;
                    userType.StaticInitializer = StaticInitializer_48_ProgressBar;
                    userType.AddMemberName("IsIndeterminate");
                    userType.AddMemberName("ShowError");
                    userType.AddMemberName("ShowPaused");
                    userType.AddMemberName("TemplateSettings");
                    xamlType = userType;
                }
                break;

            case 49:  // Microsoft.UI.Xaml.Controls.Primitives.RangeBase
                xamlType = new XamlSystemBaseType(typeName, type);
                break;

            case 50:  // Microsoft.UI.Xaml.Controls.ProgressBarTemplateSettings
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    userType.StaticInitializer = StaticInitializer_50_ProgressBarTemplateSettings;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;

            case 51:  // RemoteApp.Views.SessionView
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    userType.StaticInitializer = StaticInitializer_51_SessionView;
                    userType.AddMemberName("Session");
                    userType.AddMemberName("Target");
                    userType.AddMemberName("HostWindow");
                    userType.AddMemberName("TabTitle");
                    userType.AddMemberName("Activate");
                    userType.AddMemberName("TabGlyph");
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;

            case 52:  // RemoteApp.Core.ViewerSession
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("RemoteApp.Core.ObservableBase"));
                    userType.StaticInitializer = StaticInitializer_52_ViewerSession;
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;

            case 53:  // RemoteApp.Core.ObservableBase
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.StaticInitializer = StaticInitializer_53_ObservableBase;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;

            case 54:  // RemoteApp.Core.ConnectionTarget
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                    userType.StaticInitializer = StaticInitializer_54_ConnectionTarget;
                    userType.SetIsReturnTypeStub();
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;

            case 55:  // System.Action
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.MulticastDelegate"));
                    userType.StaticInitializer = StaticInitializer_55_Action;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;

            case 56:  // System.MulticastDelegate
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Delegate"));
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_56_MulticastDelegate;
                break;

            case 57:  // System.Delegate
                xamlType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
                ((XamlUserType)xamlType).StaticInitializer = StaticInitializer_57_Delegate;
                break;

            case 58:  // RemoteApp.Views.SettingsWindow
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.Window"));
                    userType.Activator = Activate_58_SettingsWindow;
                    userType.StaticInitializer = StaticInitializer_58_SettingsWindow;
                    userType.SetIsLocalType();
                    xamlType = userType;
                }
                break;

            case 59:  // Microsoft.UI.Xaml.Controls.TreeViewNode
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    userType.Activator = Activate_59_TreeViewNode;
                    userType.StaticInitializer = StaticInitializer_59_TreeViewNode;
                    userType.AddMemberName("Children");
                    userType.AddMemberName("Content");
                    userType.AddMemberName("Depth");
                    userType.AddMemberName("HasChildren");
                    userType.AddMemberName("HasUnrealizedChildren");
                    userType.AddMemberName("IsExpanded");
                    userType.AddMemberName("Parent");
                    userType.SetIsBindable();
                    xamlType = userType;
                }
                break;

            case 60:  // System.Collections.Generic.IList`1<Microsoft.UI.Xaml.Controls.TreeViewNode>
                {
                    XamlUserType userType = new XamlUserType(this, typeName, type, null);
                    userType.StaticInitializer = StaticInitializer_60_IList;
                    userType.CollectionAdd = VectorAdd_60_IList;
                    userType.SetIsReturnTypeStub();
                    xamlType = userType;
                }
                break;
            }
            return xamlType;
        }


        private System.Collections.Generic.List<Microsoft.UI.Xaml.Markup.IXamlMetadataProvider> OtherProviders
        {
            get
            {
                if (_otherProviders == null)
                {
                    var otherProviders = new System.Collections.Generic.List<Microsoft.UI.Xaml.Markup.IXamlMetadataProvider>();
                    Microsoft.UI.Xaml.Markup.IXamlMetadataProvider userTypeProvider = new Microsoft.UI.Xaml.XamlTypeInfo.XamlControlsXamlMetaDataProvider() ;
                    otherProviders.Add(userTypeProvider);
                    _otherProviders = otherProviders;
                }
                return _otherProviders;
            }
        }

        private Microsoft.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForName(string typeName)
        {
            Microsoft.UI.Xaml.Markup.IXamlType xamlType = null;
            Microsoft.UI.Xaml.Markup.IXamlType foundXamlType = null;

            foreach (var xamlMetaData in OtherProviders)
            {
                xamlType = xamlMetaData.GetXamlType(typeName);
                if (xamlType != null)
                {
                    if (xamlType.IsConstructible)
                    {
                        return xamlType;
                    }
                    foundXamlType = xamlType;
                }
            }
            return foundXamlType;
        }

        private Microsoft.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForType(System.Type type)
        {
            Microsoft.UI.Xaml.Markup.IXamlType xamlType = null;
            Microsoft.UI.Xaml.Markup.IXamlType foundXamlType = null;

            foreach (var xamlMetaData in OtherProviders)
            {
                xamlType = xamlMetaData.GetXamlType(type);
                if (xamlType != null)
                {
                    if (xamlType.IsConstructible)
                    {
                        return xamlType;
                    }
                    foundXamlType = xamlType;
                }
            }
            return foundXamlType;
        }

        private object get_0_XamlControlsResources_UseCompactResources(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.XamlControlsResources)instance;
            return that.UseCompactResources;
        }
        private void set_0_XamlControlsResources_UseCompactResources(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.XamlControlsResources)instance;
            that.UseCompactResources = (global::System.Boolean)Value;
        }
        private object get_1_InfoBar_Content(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            return that.Content;
        }
        private void set_1_InfoBar_Content(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            that.Content = Value;
        }
        private object get_2_InfoBar_IsOpen(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            return that.IsOpen;
        }
        private void set_2_InfoBar_IsOpen(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            that.IsOpen = (global::System.Boolean)Value;
        }
        private object get_3_InfoBar_IsClosable(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            return that.IsClosable;
        }
        private void set_3_InfoBar_IsClosable(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            that.IsClosable = (global::System.Boolean)Value;
        }
        private object get_4_InfoBar_Severity(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            return that.Severity;
        }
        private void set_4_InfoBar_Severity(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            that.Severity = (global::Microsoft.UI.Xaml.Controls.InfoBarSeverity)Value;
        }
        private object get_5_InfoBar_Title(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            return that.Title;
        }
        private void set_5_InfoBar_Title(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            that.Title = (global::System.String)Value;
        }
        private object get_6_InfoBar_Message(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            return that.Message;
        }
        private void set_6_InfoBar_Message(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            that.Message = (global::System.String)Value;
        }
        private object get_7_InfoBar_ActionButton(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            return that.ActionButton;
        }
        private void set_7_InfoBar_ActionButton(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            that.ActionButton = (global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase)Value;
        }
        private object get_8_InfoBar_CloseButtonCommand(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            return that.CloseButtonCommand;
        }
        private void set_8_InfoBar_CloseButtonCommand(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            that.CloseButtonCommand = (global::System.Windows.Input.ICommand)Value;
        }
        private object get_9_InfoBar_CloseButtonCommandParameter(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            return that.CloseButtonCommandParameter;
        }
        private void set_9_InfoBar_CloseButtonCommandParameter(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            that.CloseButtonCommandParameter = (global::System.Object)Value;
        }
        private object get_10_InfoBar_CloseButtonStyle(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            return that.CloseButtonStyle;
        }
        private void set_10_InfoBar_CloseButtonStyle(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            that.CloseButtonStyle = (global::Microsoft.UI.Xaml.Style)Value;
        }
        private object get_11_InfoBar_ContentTemplate(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            return that.ContentTemplate;
        }
        private void set_11_InfoBar_ContentTemplate(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            that.ContentTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }
        private object get_12_InfoBar_IconSource(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            return that.IconSource;
        }
        private void set_12_InfoBar_IconSource(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            that.IconSource = (global::Microsoft.UI.Xaml.Controls.IconSource)Value;
        }
        private object get_13_InfoBar_IsIconVisible(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            return that.IsIconVisible;
        }
        private void set_13_InfoBar_IsIconVisible(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            that.IsIconVisible = (global::System.Boolean)Value;
        }
        private object get_14_InfoBar_TemplateSettings(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.InfoBar)instance;
            return that.TemplateSettings;
        }
        private object get_15_RadioButtons_Items(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.RadioButtons)instance;
            return that.Items;
        }
        private object get_16_RadioButtons_SelectedIndex(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.RadioButtons)instance;
            return that.SelectedIndex;
        }
        private void set_16_RadioButtons_SelectedIndex(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.RadioButtons)instance;
            that.SelectedIndex = (global::System.Int32)Value;
        }
        private object get_17_RadioButtons_MaxColumns(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.RadioButtons)instance;
            return that.MaxColumns;
        }
        private void set_17_RadioButtons_MaxColumns(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.RadioButtons)instance;
            that.MaxColumns = (global::System.Int32)Value;
        }
        private object get_18_RadioButtons_Header(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.RadioButtons)instance;
            return that.Header;
        }
        private void set_18_RadioButtons_Header(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.RadioButtons)instance;
            that.Header = (global::System.Object)Value;
        }
        private object get_19_RadioButtons_HeaderTemplate(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.RadioButtons)instance;
            return that.HeaderTemplate;
        }
        private void set_19_RadioButtons_HeaderTemplate(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.RadioButtons)instance;
            that.HeaderTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }
        private object get_20_RadioButtons_ItemTemplate(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.RadioButtons)instance;
            return that.ItemTemplate;
        }
        private void set_20_RadioButtons_ItemTemplate(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.RadioButtons)instance;
            that.ItemTemplate = (global::System.Object)Value;
        }
        private object get_21_RadioButtons_ItemsSource(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.RadioButtons)instance;
            return that.ItemsSource;
        }
        private void set_21_RadioButtons_ItemsSource(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.RadioButtons)instance;
            that.ItemsSource = (global::System.Object)Value;
        }
        private object get_22_RadioButtons_SelectedItem(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.RadioButtons)instance;
            return that.SelectedItem;
        }
        private void set_22_RadioButtons_SelectedItem(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.RadioButtons)instance;
            that.SelectedItem = (global::System.Object)Value;
        }
        private object get_23_ProgressRing_IsActive(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ProgressRing)instance;
            return that.IsActive;
        }
        private void set_23_ProgressRing_IsActive(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ProgressRing)instance;
            that.IsActive = (global::System.Boolean)Value;
        }
        private object get_24_ProgressRing_IsIndeterminate(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ProgressRing)instance;
            return that.IsIndeterminate;
        }
        private void set_24_ProgressRing_IsIndeterminate(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ProgressRing)instance;
            that.IsIndeterminate = (global::System.Boolean)Value;
        }
        private object get_25_ProgressRing_Maximum(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ProgressRing)instance;
            return that.Maximum;
        }
        private void set_25_ProgressRing_Maximum(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ProgressRing)instance;
            that.Maximum = (global::System.Double)Value;
        }
        private object get_26_ProgressRing_Minimum(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ProgressRing)instance;
            return that.Minimum;
        }
        private void set_26_ProgressRing_Minimum(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ProgressRing)instance;
            that.Minimum = (global::System.Double)Value;
        }
        private object get_27_ProgressRing_TemplateSettings(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ProgressRing)instance;
            return that.TemplateSettings;
        }
        private object get_28_ProgressRing_Value(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ProgressRing)instance;
            return that.Value;
        }
        private void set_28_ProgressRing_Value(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ProgressRing)instance;
            that.Value = (global::System.Double)Value;
        }
        private object get_29_SelectorBar_Items(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.SelectorBar)instance;
            return that.Items;
        }
        private object get_30_ItemContainer_Child(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ItemContainer)instance;
            return that.Child;
        }
        private void set_30_ItemContainer_Child(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ItemContainer)instance;
            that.Child = (global::Microsoft.UI.Xaml.UIElement)Value;
        }
        private object get_31_SelectorBarItem_Text(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.SelectorBarItem)instance;
            return that.Text;
        }
        private void set_31_SelectorBarItem_Text(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.SelectorBarItem)instance;
            that.Text = (global::System.String)Value;
        }
        private object get_32_ItemContainer_IsSelected(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ItemContainer)instance;
            return that.IsSelected;
        }
        private void set_32_ItemContainer_IsSelected(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ItemContainer)instance;
            that.IsSelected = (global::System.Boolean)Value;
        }
        private object get_33_SelectorBarItem_Icon(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.SelectorBarItem)instance;
            return that.Icon;
        }
        private void set_33_SelectorBarItem_Icon(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.SelectorBarItem)instance;
            that.Icon = (global::Microsoft.UI.Xaml.Controls.IconElement)Value;
        }
        private object get_34_SelectorBar_SelectedItem(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.SelectorBar)instance;
            return that.SelectedItem;
        }
        private void set_34_SelectorBar_SelectedItem(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.SelectorBar)instance;
            that.SelectedItem = (global::Microsoft.UI.Xaml.Controls.SelectorBarItem)Value;
        }
        private object get_35_Expander_Header(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.Expander)instance;
            return that.Header;
        }
        private void set_35_Expander_Header(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.Expander)instance;
            that.Header = (global::System.Object)Value;
        }
        private object get_36_Expander_ExpandDirection(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.Expander)instance;
            return that.ExpandDirection;
        }
        private void set_36_Expander_ExpandDirection(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.Expander)instance;
            that.ExpandDirection = (global::Microsoft.UI.Xaml.Controls.ExpandDirection)Value;
        }
        private object get_37_Expander_HeaderTemplate(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.Expander)instance;
            return that.HeaderTemplate;
        }
        private void set_37_Expander_HeaderTemplate(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.Expander)instance;
            that.HeaderTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }
        private object get_38_Expander_HeaderTemplateSelector(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.Expander)instance;
            return that.HeaderTemplateSelector;
        }
        private void set_38_Expander_HeaderTemplateSelector(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.Expander)instance;
            that.HeaderTemplateSelector = (global::Microsoft.UI.Xaml.Controls.DataTemplateSelector)Value;
        }
        private object get_39_Expander_IsExpanded(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.Expander)instance;
            return that.IsExpanded;
        }
        private void set_39_Expander_IsExpanded(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.Expander)instance;
            that.IsExpanded = (global::System.Boolean)Value;
        }
        private object get_40_Expander_TemplateSettings(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.Expander)instance;
            return that.TemplateSettings;
        }
        private object get_41_TabView_TabItems(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.TabItems;
        }
        private object get_42_TabView_IsAddTabButtonVisible(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.IsAddTabButtonVisible;
        }
        private void set_42_TabView_IsAddTabButtonVisible(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            that.IsAddTabButtonVisible = (global::System.Boolean)Value;
        }
        private object get_43_TabView_TabWidthMode(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.TabWidthMode;
        }
        private void set_43_TabView_TabWidthMode(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            that.TabWidthMode = (global::Microsoft.UI.Xaml.Controls.TabViewWidthMode)Value;
        }
        private object get_44_TabView_CanReorderTabs(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.CanReorderTabs;
        }
        private void set_44_TabView_CanReorderTabs(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            that.CanReorderTabs = (global::System.Boolean)Value;
        }
        private object get_45_TabView_CanDragTabs(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.CanDragTabs;
        }
        private void set_45_TabView_CanDragTabs(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            that.CanDragTabs = (global::System.Boolean)Value;
        }
        private object get_46_TabView_CanTearOutTabs(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.CanTearOutTabs;
        }
        private void set_46_TabView_CanTearOutTabs(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            that.CanTearOutTabs = (global::System.Boolean)Value;
        }
        private object get_47_TabView_AddTabButtonCommand(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.AddTabButtonCommand;
        }
        private void set_47_TabView_AddTabButtonCommand(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            that.AddTabButtonCommand = (global::System.Windows.Input.ICommand)Value;
        }
        private object get_48_TabView_AddTabButtonCommandParameter(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.AddTabButtonCommandParameter;
        }
        private void set_48_TabView_AddTabButtonCommandParameter(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            that.AddTabButtonCommandParameter = (global::System.Object)Value;
        }
        private object get_49_TabView_AllowDropTabs(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.AllowDropTabs;
        }
        private void set_49_TabView_AllowDropTabs(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            that.AllowDropTabs = (global::System.Boolean)Value;
        }
        private object get_50_TabView_CloseButtonOverlayMode(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.CloseButtonOverlayMode;
        }
        private void set_50_TabView_CloseButtonOverlayMode(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            that.CloseButtonOverlayMode = (global::Microsoft.UI.Xaml.Controls.TabViewCloseButtonOverlayMode)Value;
        }
        private object get_51_TabView_SelectedIndex(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.SelectedIndex;
        }
        private void set_51_TabView_SelectedIndex(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            that.SelectedIndex = (global::System.Int32)Value;
        }
        private object get_52_TabView_SelectedItem(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.SelectedItem;
        }
        private void set_52_TabView_SelectedItem(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            that.SelectedItem = (global::System.Object)Value;
        }
        private object get_53_TabView_TabItemTemplate(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.TabItemTemplate;
        }
        private void set_53_TabView_TabItemTemplate(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            that.TabItemTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }
        private object get_54_TabView_TabItemTemplateSelector(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.TabItemTemplateSelector;
        }
        private void set_54_TabView_TabItemTemplateSelector(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            that.TabItemTemplateSelector = (global::Microsoft.UI.Xaml.Controls.DataTemplateSelector)Value;
        }
        private object get_55_TabView_TabItemsSource(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.TabItemsSource;
        }
        private void set_55_TabView_TabItemsSource(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            that.TabItemsSource = (global::System.Object)Value;
        }
        private object get_56_TabView_TabStripFooter(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.TabStripFooter;
        }
        private void set_56_TabView_TabStripFooter(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            that.TabStripFooter = (global::System.Object)Value;
        }
        private object get_57_TabView_TabStripFooterTemplate(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.TabStripFooterTemplate;
        }
        private void set_57_TabView_TabStripFooterTemplate(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            that.TabStripFooterTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }
        private object get_58_TabView_TabStripHeader(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.TabStripHeader;
        }
        private void set_58_TabView_TabStripHeader(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            that.TabStripHeader = (global::System.Object)Value;
        }
        private object get_59_TabView_TabStripHeaderTemplate(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            return that.TabStripHeaderTemplate;
        }
        private void set_59_TabView_TabStripHeaderTemplate(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TabView)instance;
            that.TabStripHeaderTemplate = (global::Microsoft.UI.Xaml.DataTemplate)Value;
        }
        private object get_60_ProgressBar_IsIndeterminate(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ProgressBar)instance;
            return that.IsIndeterminate;
        }
        private void set_60_ProgressBar_IsIndeterminate(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ProgressBar)instance;
            that.IsIndeterminate = (global::System.Boolean)Value;
        }
        private object get_61_ProgressBar_ShowError(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ProgressBar)instance;
            return that.ShowError;
        }
        private void set_61_ProgressBar_ShowError(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ProgressBar)instance;
            that.ShowError = (global::System.Boolean)Value;
        }
        private object get_62_ProgressBar_ShowPaused(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ProgressBar)instance;
            return that.ShowPaused;
        }
        private void set_62_ProgressBar_ShowPaused(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ProgressBar)instance;
            that.ShowPaused = (global::System.Boolean)Value;
        }
        private object get_63_ProgressBar_TemplateSettings(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.ProgressBar)instance;
            return that.TemplateSettings;
        }
        private object get_64_SessionView_Session(object instance)
        {
            var that = (global::RemoteApp.Views.SessionView)instance;
            return that.Session;
        }
        private object get_65_SessionView_Target(object instance)
        {
            var that = (global::RemoteApp.Views.SessionView)instance;
            return that.Target;
        }
        private object get_66_SessionView_HostWindow(object instance)
        {
            var that = (global::RemoteApp.Views.SessionView)instance;
            return that.HostWindow;
        }
        private void set_66_SessionView_HostWindow(object instance, object Value)
        {
            var that = (global::RemoteApp.Views.SessionView)instance;
            that.HostWindow = (global::Microsoft.UI.Xaml.Window)Value;
        }
        private object get_67_SessionView_TabTitle(object instance)
        {
            var that = (global::RemoteApp.Views.SessionView)instance;
            return that.TabTitle;
        }
        private object get_68_SessionView_Activate(object instance)
        {
            var that = (global::RemoteApp.Views.SessionView)instance;
            return that.Activate;
        }
        private void set_68_SessionView_Activate(object instance, object Value)
        {
            var that = (global::RemoteApp.Views.SessionView)instance;
            that.Activate = (global::System.Action)Value;
        }
        private object get_69_SessionView_TabGlyph(object instance)
        {
            var that = (global::RemoteApp.Views.SessionView)instance;
            return that.TabGlyph;
        }
        private object get_70_TreeViewNode_Children(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance;
            return that.Children;
        }
        private object get_71_TreeViewNode_Content(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance;
            return that.Content;
        }
        private void set_71_TreeViewNode_Content(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance;
            that.Content = (global::System.Object)Value;
        }
        private object get_72_TreeViewNode_Depth(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance;
            return that.Depth;
        }
        private object get_73_TreeViewNode_HasChildren(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance;
            return that.HasChildren;
        }
        private object get_74_TreeViewNode_HasUnrealizedChildren(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance;
            return that.HasUnrealizedChildren;
        }
        private void set_74_TreeViewNode_HasUnrealizedChildren(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance;
            that.HasUnrealizedChildren = (global::System.Boolean)Value;
        }
        private object get_75_TreeViewNode_IsExpanded(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance;
            return that.IsExpanded;
        }
        private void set_75_TreeViewNode_IsExpanded(object instance, object Value)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance;
            that.IsExpanded = (global::System.Boolean)Value;
        }
        private object get_76_TreeViewNode_Parent(object instance)
        {
            var that = (global::Microsoft.UI.Xaml.Controls.TreeViewNode)instance;
            return that.Parent;
        }

        private Microsoft.UI.Xaml.Markup.IXamlMember CreateXamlMember(string longMemberName)
        {
            XamlMember xamlMember = null;

            switch (longMemberName)
            {
            case "Microsoft.UI.Xaml.Controls.XamlControlsResources.UseCompactResources":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.XamlControlsResources"));
                    xamlMember = new XamlMember(this, "UseCompactResources", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_0_XamlControlsResources_UseCompactResources;
                    xamlMember.Setter = set_0_XamlControlsResources_UseCompactResources;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.Content":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                    xamlMember = new XamlMember(this, "Content", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_1_InfoBar_Content;
                    xamlMember.Setter = set_1_InfoBar_Content;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.IsOpen":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                    xamlMember = new XamlMember(this, "IsOpen", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_2_InfoBar_IsOpen;
                    xamlMember.Setter = set_2_InfoBar_IsOpen;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.IsClosable":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                    xamlMember = new XamlMember(this, "IsClosable", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_3_InfoBar_IsClosable;
                    xamlMember.Setter = set_3_InfoBar_IsClosable;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.Severity":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                    xamlMember = new XamlMember(this, "Severity", "Microsoft.UI.Xaml.Controls.InfoBarSeverity");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_4_InfoBar_Severity;
                    xamlMember.Setter = set_4_InfoBar_Severity;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.Title":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                    xamlMember = new XamlMember(this, "Title", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_5_InfoBar_Title;
                    xamlMember.Setter = set_5_InfoBar_Title;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.Message":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                    xamlMember = new XamlMember(this, "Message", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_6_InfoBar_Message;
                    xamlMember.Setter = set_6_InfoBar_Message;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.ActionButton":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                    xamlMember = new XamlMember(this, "ActionButton", "Microsoft.UI.Xaml.Controls.Primitives.ButtonBase");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_7_InfoBar_ActionButton;
                    xamlMember.Setter = set_7_InfoBar_ActionButton;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.CloseButtonCommand":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                    xamlMember = new XamlMember(this, "CloseButtonCommand", "System.Windows.Input.ICommand");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_8_InfoBar_CloseButtonCommand;
                    xamlMember.Setter = set_8_InfoBar_CloseButtonCommand;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.CloseButtonCommandParameter":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                    xamlMember = new XamlMember(this, "CloseButtonCommandParameter", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_9_InfoBar_CloseButtonCommandParameter;
                    xamlMember.Setter = set_9_InfoBar_CloseButtonCommandParameter;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.CloseButtonStyle":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                    xamlMember = new XamlMember(this, "CloseButtonStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_10_InfoBar_CloseButtonStyle;
                    xamlMember.Setter = set_10_InfoBar_CloseButtonStyle;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.ContentTemplate":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                    xamlMember = new XamlMember(this, "ContentTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_11_InfoBar_ContentTemplate;
                    xamlMember.Setter = set_11_InfoBar_ContentTemplate;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.IconSource":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                    xamlMember = new XamlMember(this, "IconSource", "Microsoft.UI.Xaml.Controls.IconSource");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_12_InfoBar_IconSource;
                    xamlMember.Setter = set_12_InfoBar_IconSource;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.IsIconVisible":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                    xamlMember = new XamlMember(this, "IsIconVisible", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_13_InfoBar_IsIconVisible;
                    xamlMember.Setter = set_13_InfoBar_IsIconVisible;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.InfoBar.TemplateSettings":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar"));
                    xamlMember = new XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.InfoBarTemplateSettings");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_14_InfoBar_TemplateSettings;
                    xamlMember.SetIsReadOnly();
                }
                break;
            case "Microsoft.UI.Xaml.Controls.RadioButtons.Items":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioButtons"));
                    xamlMember = new XamlMember(this, "Items", "System.Collections.Generic.IList`1<Object>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_15_RadioButtons_Items;
                    xamlMember.SetIsReadOnly();
                }
                break;
            case "Microsoft.UI.Xaml.Controls.RadioButtons.SelectedIndex":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioButtons"));
                    xamlMember = new XamlMember(this, "SelectedIndex", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_16_RadioButtons_SelectedIndex;
                    xamlMember.Setter = set_16_RadioButtons_SelectedIndex;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.RadioButtons.MaxColumns":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioButtons"));
                    xamlMember = new XamlMember(this, "MaxColumns", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_17_RadioButtons_MaxColumns;
                    xamlMember.Setter = set_17_RadioButtons_MaxColumns;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.RadioButtons.Header":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioButtons"));
                    xamlMember = new XamlMember(this, "Header", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_18_RadioButtons_Header;
                    xamlMember.Setter = set_18_RadioButtons_Header;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.RadioButtons.HeaderTemplate":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioButtons"));
                    xamlMember = new XamlMember(this, "HeaderTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_19_RadioButtons_HeaderTemplate;
                    xamlMember.Setter = set_19_RadioButtons_HeaderTemplate;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.RadioButtons.ItemTemplate":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioButtons"));
                    xamlMember = new XamlMember(this, "ItemTemplate", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_20_RadioButtons_ItemTemplate;
                    xamlMember.Setter = set_20_RadioButtons_ItemTemplate;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.RadioButtons.ItemsSource":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioButtons"));
                    xamlMember = new XamlMember(this, "ItemsSource", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_21_RadioButtons_ItemsSource;
                    xamlMember.Setter = set_21_RadioButtons_ItemsSource;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.RadioButtons.SelectedItem":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioButtons"));
                    xamlMember = new XamlMember(this, "SelectedItem", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_22_RadioButtons_SelectedItem;
                    xamlMember.Setter = set_22_RadioButtons_SelectedItem;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressRing.IsActive":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing"));
                    xamlMember = new XamlMember(this, "IsActive", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_23_ProgressRing_IsActive;
                    xamlMember.Setter = set_23_ProgressRing_IsActive;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressRing.IsIndeterminate":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing"));
                    xamlMember = new XamlMember(this, "IsIndeterminate", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_24_ProgressRing_IsIndeterminate;
                    xamlMember.Setter = set_24_ProgressRing_IsIndeterminate;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressRing.Maximum":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing"));
                    xamlMember = new XamlMember(this, "Maximum", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_25_ProgressRing_Maximum;
                    xamlMember.Setter = set_25_ProgressRing_Maximum;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressRing.Minimum":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing"));
                    xamlMember = new XamlMember(this, "Minimum", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_26_ProgressRing_Minimum;
                    xamlMember.Setter = set_26_ProgressRing_Minimum;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressRing.TemplateSettings":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing"));
                    xamlMember = new XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings");
                    xamlMember.Getter = get_27_ProgressRing_TemplateSettings;
                    xamlMember.SetIsReadOnly();
                }
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressRing.Value":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing"));
                    xamlMember = new XamlMember(this, "Value", "Double");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_28_ProgressRing_Value;
                    xamlMember.Setter = set_28_ProgressRing_Value;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.SelectorBar.Items":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.SelectorBar"));
                    xamlMember = new XamlMember(this, "Items", "System.Collections.Generic.IList`1<Microsoft.UI.Xaml.Controls.SelectorBarItem>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_29_SelectorBar_Items;
                    xamlMember.SetIsReadOnly();
                }
                break;
            case "Microsoft.UI.Xaml.Controls.ItemContainer.Child":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ItemContainer"));
                    xamlMember = new XamlMember(this, "Child", "Microsoft.UI.Xaml.UIElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_30_ItemContainer_Child;
                    xamlMember.Setter = set_30_ItemContainer_Child;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.SelectorBarItem.Text":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.SelectorBarItem"));
                    xamlMember = new XamlMember(this, "Text", "String");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_31_SelectorBarItem_Text;
                    xamlMember.Setter = set_31_SelectorBarItem_Text;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.ItemContainer.IsSelected":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ItemContainer"));
                    xamlMember = new XamlMember(this, "IsSelected", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_32_ItemContainer_IsSelected;
                    xamlMember.Setter = set_32_ItemContainer_IsSelected;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.SelectorBarItem.Icon":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.SelectorBarItem"));
                    xamlMember = new XamlMember(this, "Icon", "Microsoft.UI.Xaml.Controls.IconElement");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_33_SelectorBarItem_Icon;
                    xamlMember.Setter = set_33_SelectorBarItem_Icon;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.SelectorBar.SelectedItem":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.SelectorBar"));
                    xamlMember = new XamlMember(this, "SelectedItem", "Microsoft.UI.Xaml.Controls.SelectorBarItem");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_34_SelectorBar_SelectedItem;
                    xamlMember.Setter = set_34_SelectorBar_SelectedItem;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.Expander.Header":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander"));
                    xamlMember = new XamlMember(this, "Header", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_35_Expander_Header;
                    xamlMember.Setter = set_35_Expander_Header;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.Expander.ExpandDirection":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander"));
                    xamlMember = new XamlMember(this, "ExpandDirection", "Microsoft.UI.Xaml.Controls.ExpandDirection");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_36_Expander_ExpandDirection;
                    xamlMember.Setter = set_36_Expander_ExpandDirection;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.Expander.HeaderTemplate":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander"));
                    xamlMember = new XamlMember(this, "HeaderTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_37_Expander_HeaderTemplate;
                    xamlMember.Setter = set_37_Expander_HeaderTemplate;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.Expander.HeaderTemplateSelector":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander"));
                    xamlMember = new XamlMember(this, "HeaderTemplateSelector", "Microsoft.UI.Xaml.Controls.DataTemplateSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_38_Expander_HeaderTemplateSelector;
                    xamlMember.Setter = set_38_Expander_HeaderTemplateSelector;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.Expander.IsExpanded":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander"));
                    xamlMember = new XamlMember(this, "IsExpanded", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_39_Expander_IsExpanded;
                    xamlMember.Setter = set_39_Expander_IsExpanded;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.Expander.TemplateSettings":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Expander"));
                    xamlMember = new XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings");
                    xamlMember.Getter = get_40_Expander_TemplateSettings;
                    xamlMember.SetIsReadOnly();
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.TabItems":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "TabItems", "System.Collections.Generic.IList`1<Object>");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_41_TabView_TabItems;
                    xamlMember.SetIsReadOnly();
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.IsAddTabButtonVisible":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "IsAddTabButtonVisible", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_42_TabView_IsAddTabButtonVisible;
                    xamlMember.Setter = set_42_TabView_IsAddTabButtonVisible;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.TabWidthMode":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "TabWidthMode", "Microsoft.UI.Xaml.Controls.TabViewWidthMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_43_TabView_TabWidthMode;
                    xamlMember.Setter = set_43_TabView_TabWidthMode;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.CanReorderTabs":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "CanReorderTabs", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_44_TabView_CanReorderTabs;
                    xamlMember.Setter = set_44_TabView_CanReorderTabs;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.CanDragTabs":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "CanDragTabs", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_45_TabView_CanDragTabs;
                    xamlMember.Setter = set_45_TabView_CanDragTabs;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.CanTearOutTabs":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "CanTearOutTabs", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_46_TabView_CanTearOutTabs;
                    xamlMember.Setter = set_46_TabView_CanTearOutTabs;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.AddTabButtonCommand":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "AddTabButtonCommand", "System.Windows.Input.ICommand");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_47_TabView_AddTabButtonCommand;
                    xamlMember.Setter = set_47_TabView_AddTabButtonCommand;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.AddTabButtonCommandParameter":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "AddTabButtonCommandParameter", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_48_TabView_AddTabButtonCommandParameter;
                    xamlMember.Setter = set_48_TabView_AddTabButtonCommandParameter;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.AllowDropTabs":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "AllowDropTabs", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_49_TabView_AllowDropTabs;
                    xamlMember.Setter = set_49_TabView_AllowDropTabs;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.CloseButtonOverlayMode":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "CloseButtonOverlayMode", "Microsoft.UI.Xaml.Controls.TabViewCloseButtonOverlayMode");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_50_TabView_CloseButtonOverlayMode;
                    xamlMember.Setter = set_50_TabView_CloseButtonOverlayMode;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.SelectedIndex":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "SelectedIndex", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_51_TabView_SelectedIndex;
                    xamlMember.Setter = set_51_TabView_SelectedIndex;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.SelectedItem":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "SelectedItem", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_52_TabView_SelectedItem;
                    xamlMember.Setter = set_52_TabView_SelectedItem;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.TabItemTemplate":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "TabItemTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_53_TabView_TabItemTemplate;
                    xamlMember.Setter = set_53_TabView_TabItemTemplate;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.TabItemTemplateSelector":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "TabItemTemplateSelector", "Microsoft.UI.Xaml.Controls.DataTemplateSelector");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_54_TabView_TabItemTemplateSelector;
                    xamlMember.Setter = set_54_TabView_TabItemTemplateSelector;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.TabItemsSource":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "TabItemsSource", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_55_TabView_TabItemsSource;
                    xamlMember.Setter = set_55_TabView_TabItemsSource;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.TabStripFooter":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "TabStripFooter", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_56_TabView_TabStripFooter;
                    xamlMember.Setter = set_56_TabView_TabStripFooter;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.TabStripFooterTemplate":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "TabStripFooterTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_57_TabView_TabStripFooterTemplate;
                    xamlMember.Setter = set_57_TabView_TabStripFooterTemplate;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.TabStripHeader":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "TabStripHeader", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_58_TabView_TabStripHeader;
                    xamlMember.Setter = set_58_TabView_TabStripHeader;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TabView.TabStripHeaderTemplate":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TabView"));
                    xamlMember = new XamlMember(this, "TabStripHeaderTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_59_TabView_TabStripHeaderTemplate;
                    xamlMember.Setter = set_59_TabView_TabStripHeaderTemplate;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressBar.IsIndeterminate":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressBar"));
                    xamlMember = new XamlMember(this, "IsIndeterminate", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_60_ProgressBar_IsIndeterminate;
                    xamlMember.Setter = set_60_ProgressBar_IsIndeterminate;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressBar.ShowError":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressBar"));
                    xamlMember = new XamlMember(this, "ShowError", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_61_ProgressBar_ShowError;
                    xamlMember.Setter = set_61_ProgressBar_ShowError;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressBar.ShowPaused":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressBar"));
                    xamlMember = new XamlMember(this, "ShowPaused", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_62_ProgressBar_ShowPaused;
                    xamlMember.Setter = set_62_ProgressBar_ShowPaused;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.ProgressBar.TemplateSettings":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressBar"));
                    xamlMember = new XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.ProgressBarTemplateSettings");
                    xamlMember.Getter = get_63_ProgressBar_TemplateSettings;
                    xamlMember.SetIsReadOnly();
                }
                break;
            case "RemoteApp.Views.SessionView.Session":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("RemoteApp.Views.SessionView"));
                    xamlMember = new XamlMember(this, "Session", "RemoteApp.Core.ViewerSession");
                    xamlMember.Getter = get_64_SessionView_Session;
                    xamlMember.SetIsReadOnly();
                }
                break;
            case "RemoteApp.Views.SessionView.Target":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("RemoteApp.Views.SessionView"));
                    xamlMember = new XamlMember(this, "Target", "RemoteApp.Core.ConnectionTarget");
                    xamlMember.Getter = get_65_SessionView_Target;
                    xamlMember.SetIsReadOnly();
                }
                break;
            case "RemoteApp.Views.SessionView.HostWindow":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("RemoteApp.Views.SessionView"));
                    xamlMember = new XamlMember(this, "HostWindow", "Microsoft.UI.Xaml.Window");
                    xamlMember.Getter = get_66_SessionView_HostWindow;
                    xamlMember.Setter = set_66_SessionView_HostWindow;
                }
                break;
            case "RemoteApp.Views.SessionView.TabTitle":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("RemoteApp.Views.SessionView"));
                    xamlMember = new XamlMember(this, "TabTitle", "String");
                    xamlMember.Getter = get_67_SessionView_TabTitle;
                    xamlMember.SetIsReadOnly();
                }
                break;
            case "RemoteApp.Views.SessionView.Activate":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("RemoteApp.Views.SessionView"));
                    xamlMember = new XamlMember(this, "Activate", "System.Action");
                    xamlMember.Getter = get_68_SessionView_Activate;
                    xamlMember.Setter = set_68_SessionView_Activate;
                }
                break;
            case "RemoteApp.Views.SessionView.TabGlyph":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("RemoteApp.Views.SessionView"));
                    xamlMember = new XamlMember(this, "TabGlyph", "String");
                    xamlMember.Getter = get_69_SessionView_TabGlyph;
                    xamlMember.SetIsReadOnly();
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.Children":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode"));
                    xamlMember = new XamlMember(this, "Children", "System.Collections.Generic.IList`1<Microsoft.UI.Xaml.Controls.TreeViewNode>");
                    xamlMember.Getter = get_70_TreeViewNode_Children;
                    xamlMember.SetIsReadOnly();
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.Content":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode"));
                    xamlMember = new XamlMember(this, "Content", "Object");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_71_TreeViewNode_Content;
                    xamlMember.Setter = set_71_TreeViewNode_Content;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.Depth":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode"));
                    xamlMember = new XamlMember(this, "Depth", "Int32");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_72_TreeViewNode_Depth;
                    xamlMember.SetIsReadOnly();
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.HasChildren":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode"));
                    xamlMember = new XamlMember(this, "HasChildren", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_73_TreeViewNode_HasChildren;
                    xamlMember.SetIsReadOnly();
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.HasUnrealizedChildren":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode"));
                    xamlMember = new XamlMember(this, "HasUnrealizedChildren", "Boolean");
                    xamlMember.Getter = get_74_TreeViewNode_HasUnrealizedChildren;
                    xamlMember.Setter = set_74_TreeViewNode_HasUnrealizedChildren;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.IsExpanded":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode"));
                    xamlMember = new XamlMember(this, "IsExpanded", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.Getter = get_75_TreeViewNode_IsExpanded;
                    xamlMember.Setter = set_75_TreeViewNode_IsExpanded;
                }
                break;
            case "Microsoft.UI.Xaml.Controls.TreeViewNode.Parent":
                {
                    var targetType = (XamlUserType)(GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode"));
                    xamlMember = new XamlMember(this, "Parent", "Microsoft.UI.Xaml.Controls.TreeViewNode");
                    xamlMember.Getter = get_76_TreeViewNode_Parent;
                    xamlMember.SetIsReadOnly();
                }
                break;
            }
            return xamlMember;
        }

        private System.Collections.Generic.Dictionary<string, Microsoft.UI.Xaml.Markup.IXamlType> _xamlTypeCacheByName = new System.Collections.Generic.Dictionary<string, Microsoft.UI.Xaml.Markup.IXamlType>();
        private System.Collections.Generic.Dictionary<System.Type, Microsoft.UI.Xaml.Markup.IXamlType> _xamlTypeCacheByType = new System.Collections.Generic.Dictionary<System.Type, Microsoft.UI.Xaml.Markup.IXamlType>();
        private System.Collections.Generic.Dictionary<string, Microsoft.UI.Xaml.Markup.IXamlMember> _xamlMembers = new System.Collections.Generic.Dictionary<string, Microsoft.UI.Xaml.Markup.IXamlMember>();
    }
}
