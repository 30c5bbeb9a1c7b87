/*
 * Wait window whose constructor sets the caption and puts the progress bar in indeterminate mode;
 * the 0–100 range matters only if that mode is turned off.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TorviVio
{
    /// <summary>
    /// Interaction logic for WPF_Attente.xaml
    /// </summary>
    public partial class WPF_Attente : Window
    {
        public WPF_Attente(String titre)
        {
            InitializeComponent();
            this.Title = titre;
            pgBar.IsIndeterminate = true;
            pgBar.Minimum = 0.0;
            pgBar.Maximum = 100.0;
        }
    }
}
