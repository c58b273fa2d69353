// 展厅演示页:取 load 动作的文本，按 '&' 分段，逐段显示为标注的数字或小表。
// parts[i] 对应第 i 段:[标题, 标签数组] 段为 "a,b,..";[标题, {键: 列名}, 行名数组] 段为 JSON 数组。
var weekDays = ['周一', '周二', '周三', '周四', '周五', '周六', '周日'];
var weekDaysEN = ['Mon', 'Tue', 'Wed', 'Thu', 'Fri', 'Sat', 'Sun'];
var trafficTypes = { SH: '市话', GN: '国内长途', GJ: '国际长途', IP: 'IP长途', QT: '其他' };
var trafficTypesEN = { SH: 'Local', GN: 'Domestic', GJ: 'International', IP: 'IP', QT: 'Other' };

function showSegments(url, boxId, parts) {
    var xhr = new XMLHttpRequest();
    xhr.open('GET', url);
    xhr.onload = function () {
        var segments = xhr.responseText.split('&'), html = '';
        for (var i = 0; i < parts.length; i++) {
            var labels = parts[i][1], rowNames = parts[i][2] || [];
            html += '<h3>' + parts[i][0] + '</h3>';
            if (labels instanceof Array) {
                var values = segments[i].split(',');
                for (var j = 0; j < labels.length; j++) {
                    html += '<div>' + labels[j] + ': <b>' + values[j] + '</b></div>';
                }
                continue;
            }
            var rows = JSON.parse(segments[i]);
            html += '<table border="1"><tr><th></th>';
            for (var key in labels) {
                html += '<th>' + labels[key] + '</th>';
            }
            html += '</tr>';
            for (var r = 0; r < rows.length; r++) {
                html += '<tr><th>' + (rowNames[r] || '') + '</th>';
                for (key in labels) {
                    html += '<td>' + rows[r][key] + '</td>';
                }
                html += '</tr>';
            }
            html += '</table>';
        }
        document.getElementById(boxId).innerHTML = html;
    };
    xhr.send();
}
