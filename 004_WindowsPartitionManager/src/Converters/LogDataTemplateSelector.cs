/*
 * Chooses how each log entry is drawn. Every item must be a KeyValuePair whose OperateTypeInfo
 * value carries a Content string naming the operation, and SelectTemplate maps that string to one
 * of six DataTemplate properties that the host assigns. A name with no case, or a case whose
 * template was never assigned, yields null, and WPF then falls back to its default rendering for
 * that item.
 */
using System.Collections.Generic;
using WindowsPartitionManager.Core;
using System.Windows;
using System.Windows.Controls;
using WindowsPartitionManager.Models;

namespace WindowsPartitionManager.Converters
{
    [System.Windows.Data.ValueConversion(typeof(OperateTypeInfo), typeof(DataTemplate))]
    public class LogDataTemplateSelector:DataTemplateSelector
    {
        /// <summary>
        /// Stays null until assigned, in which case entries with this Content also get null.
        /// </summary>
        private DataTemplate createBackupTaskTemplate;   
        public DataTemplate CreateBackupTaskTemplate
        {
            get { return createBackupTaskTemplate; }
            set { createBackupTaskTemplate = value; }
        } 
            
        private DataTemplate executeBackupTaskSuccessTemplate;   
        public DataTemplate ExecuteBackupTaskSuccessTemplate
        {
            get { return executeBackupTaskSuccessTemplate; }
            set { executeBackupTaskSuccessTemplate = value; }
        } 
    
        private DataTemplate executeBackupTaskFailedTemplate;   
        public DataTemplate ExecuteBackupTaskFailedTemplate
        {
            get { return executeBackupTaskFailedTemplate; }
            set { executeBackupTaskFailedTemplate = value; }
        }   

        private DataTemplate executeRestoreTaskSuccessTemplate;   
        public DataTemplate ExecuteRestoreTaskSuccessTemplate
        {
            get { return executeRestoreTaskSuccessTemplate; }
            set { executeRestoreTaskSuccessTemplate = value; }
        } 
    
        private DataTemplate executeRestoreTaskFailedTemplate;   
        public DataTemplate ExecuteRestoreTaskFailedTemplate
        {
            get { return executeRestoreTaskFailedTemplate; }
            set { executeRestoreTaskFailedTemplate = value; }
        } 

        /// <summary>
        /// Its setter and the matching case string must both be kept in step when the Content names
        /// change.
        /// </summary>
        private DataTemplate deleteBackupSuccessDoccumentTemplate;   
        public DataTemplate DeleteBackupSuccessDoccumentTemplate
        {
            get { return deleteBackupSuccessDoccumentTemplate; }
            set { deleteBackupSuccessDoccumentTemplate = value; }
        }   

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {      
            // Unboxing throws on null or on any item that isn't this exact KeyValuePair type, and
            // a null Value throws when Content is read.
            var logItem = (KeyValuePair<string, OperateTypeInfo>)item;
            // The string switch is ordinal and case-sensitive, so "createBackupTask" would match
            // no case.
            switch (logItem.Value.Content)
            {
                case "CreateBackupTask":
                    return createBackupTaskTemplate;
                case "ExecuteBackupTaskSuccess":
                    return executeBackupTaskSuccessTemplate;  
                case "ExecuteBackupTaskFailed":
                    return executeBackupTaskFailedTemplate; 
                case "ExecuteRestoreTaskSuccess":
                    return executeRestoreTaskSuccessTemplate;  
                case "ExecuteRestoreTaskFailed":
                    return executeRestoreTaskFailedTemplate;  
                case "DeleteBackupSuccessDoccument":
                    return deleteBackupSuccessDoccumentTemplate;  
            }
            // Reached for any Content outside the six names, including null.
            return null;
        }
    }
}
