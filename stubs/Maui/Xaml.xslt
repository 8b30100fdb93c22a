<?xml version="1.0" encoding="utf-8"?>
<!-- Stand-in for MAUI's XAML compiler: turns a .xaml with x:Class into a partial class with a field per
     x:Name and InitializeComponent(), which registers a Shell's ShellContent routes. Bindings, styles and
     resources are not applied. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:x="http://schemas.microsoft.com/winfx/2009/xaml">
	<xsl:output method="text" />

	<xsl:template match="/">
		<xsl:apply-templates select="*[@x:Class]" />
	</xsl:template>

	<xsl:template match="*">
		<xsl:variable name="class">
			<xsl:call-template name="last"><xsl:with-param name="name" select="@x:Class" /></xsl:call-template>
		</xsl:variable>
		<xsl:value-of select="concat('namespace ', substring(@x:Class, 1, string-length(@x:Class) - string-length($class) - 1), '&#10;{&#10;')" />
		<xsl:value-of select="concat('[global::Microsoft.Maui.Controls.Xaml.XamlFilePath(&quot;', $class, '.xaml&quot;)]&#10;')" />
		<xsl:value-of select="concat('partial class ', $class, '&#10;{&#10;')" />
		<xsl:for-each select="//*[@x:Name]">
			<xsl:value-of select="concat('private global::Microsoft.Maui.Controls.', local-name(), ' ', @x:Name, ';&#10;')" />
		</xsl:for-each>
		<xsl:text>private void InitializeComponent()&#10;{&#10;</xsl:text>
		<xsl:for-each select="//*[@x:Name]">
			<xsl:value-of select="concat(@x:Name, ' = new global::Microsoft.Maui.Controls.', local-name(), '();&#10;')" />
			<xsl:if test="@IsEnabled">
				<xsl:value-of select="concat(@x:Name, '.IsEnabled = ', translate(@IsEnabled, 'FT', 'ft'), ';&#10;')" />
			</xsl:if>
		</xsl:for-each>
		<xsl:for-each select="//*[local-name() = 'ShellContent']">
			<xsl:variable name="page" select="normalize-space(substring-before(substring-after(@ContentTemplate, 'DataTemplate '), '}'))" />
			<xsl:variable name="prefix" select="substring-before($page, ':')" />
			<xsl:value-of select="concat('AddRoute(&quot;', @Route, '&quot;, typeof(global::', substring-after(namespace::*[name() = $prefix], 'clr-namespace:'), '.', substring-after($page, ':'), '));&#10;')" />
		</xsl:for-each>
		<xsl:text>}&#10;}&#10;}&#10;</xsl:text>
	</xsl:template>

	<!-- the part of a dotted name after its last dot -->
	<xsl:template name="last">
		<xsl:param name="name" />
		<xsl:choose>
			<xsl:when test="contains($name, '.')">
				<xsl:call-template name="last"><xsl:with-param name="name" select="substring-after($name, '.')" /></xsl:call-template>
			</xsl:when>
			<xsl:otherwise><xsl:value-of select="$name" /></xsl:otherwise>
		</xsl:choose>
	</xsl:template>

</xsl:stylesheet>
