/*
 * Picks a tab's content template from the resource in the container's scope keyed by the tab's
 * TAG, and uses DefaultTemplate when that lookup finds no DataTemplate or fails.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.CommonControls.UI.TreeConfiguration
{
	public class TreeWindowTabContentTemplateSelector : DataTemplateSelector
	{
		public DataTemplate DefaultTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			try
			{
				if (item is ITreeViewTabProvider tab && container is FrameworkElement element)
				{
					if (element.TryFindResource(tab.TAG) is DataTemplate dataTemplate)
					{
						return dataTemplate;
					}
				}
			}
			catch (Exception)
			{
			}
			return DefaultTemplate;
		}
	}
}
